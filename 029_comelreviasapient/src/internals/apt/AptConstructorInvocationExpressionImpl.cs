/*
 * Represents a this(...) or super(...) constructor call as a method call with Void type and no
 * target. A single flag selects the form: SuperCall returns it and ThisCall returns its negation,
 * so exactly one of them is true.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeConstructorInvocationExpression interface.
    */
    public class AptConstructorInvocationExpressionImpl : AptMethodCallExpressionImpl, AptConstructorInvocationExpression
    {
        private bool isSuper;

        // answers true if receiver is a super
        public bool SuperCall
        {
            get
            {
                return isSuper;
            }

        }

        // answers true if receiver is a this
        public bool ThisCall
        {
            get
            {
                return !isSuper;
            }

        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitConstructorInvocationExpression(this);
        }

        /// <summary>
        /// The base method-call constructor receives a null target and the Void type, while the
        /// constructor reference and the arguments pass through unchanged.
        /// </summary>
        public AptConstructorInvocationExpressionImpl(object ast, bool isSuper, AptMethodReference constructor, AptExpression[] arguments)
            : base(100, ast, AptTypeImpl.Void, null, constructor, arguments)
        {
            this.isSuper = isSuper;
        }
    }

}
