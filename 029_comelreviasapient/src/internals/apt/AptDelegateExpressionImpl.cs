/*
 * An expression that creates a delegate. Its target method comes either from a body attached
 * through the Method setter or from the method reference given at construction, and the body takes
 * precedence. Visiting the children also visits that resolved method after the base children.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeDelegateExpression interface.
    */
    public class AptDelegateExpressionImpl : AptExpressionImpl, AptDelegateExpression
    {
        private AptMethodReference method;
        private AptMethod body;

        // represents method to which delegate instance refers
        public AptMethod ReferencedMethod
        {
            get
            {
                // Once a body is set, the reference is no longer consulted.
                return body != null ? body : method.Method;
            }

        }

        public AptMethod Method
        {
            set
            {
                body = value;
            }

        }

        public override void visitChildren(AptVisitor visitor)
        {
            base.visitChildren(visitor);
            // Uses the same resolution as ReferencedMethod, so an attached body is visited instead
            // of the referenced method.
            visitor.visitMethod(ReferencedMethod);
        }

        public AptDelegateExpressionImpl(object ast, AptType type, AptMethodReference method)
            : base(172, ast, type)
        {
            this.method = method;
        }
    }

}
