/*
 * An expression that accesses or invokes an event. It holds an optional target, an event reference
 * and argument expressions. Event and Method both resolve through the event reference.
 * ReferencedDeclaration and Exceptions come from the resolved method rather than the event. The
 * node is visited as a method call, always reports a side effect, and never counts as a direct
 * init call. Equality and hashing use the kind, the event reference and the target, but not the
 * arguments.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeEventAccessExpression interface.
    */
    public class AptEventAccessExpressionImpl : AptExpressionImpl, AptEventAccessExpression
    {
        private AptExpression target;
        private AptEventReference eventRef;
        private AptExpression[] arguments;

        // returns called event
        public AptEvent Event
        {
            get
            {
                return eventRef.Event;
            }

        }

        public AptMethod Method
        {
            get
            {
                return eventRef.Method;
            }

        }

        public override AptDeclaration ReferencedDeclaration
        {
            get
            {
                // The referenced declaration is the method obtained from the event reference, not
                // the event itself.
                return Method;
            }

        }

        // starting with HJC 1.0 event access expressions can contain null target to denote calling of the self methods
        // in which case children may not visit null expressions.
        // use this method to determine if target is null
        public bool SelfVariable
        {
            get
            {
                return target == null;
            }

        }

        public AptVariable Variable
        {
            get
            {
                // The event is what this expression reports as its variable.
                return Event;
            }

        }

        public AptExpression Target
        {
            get
            {
                return target;
            }

        }

        public AptExpression Reference
        {
            get
            {
                // Returns the same object as Target.
                return target;
            }

        }

        public override AptClass[] Exceptions
        {
            get
            {
                AptDeclaration decl = Method;
                // If no method resolves, the shared empty exception set is returned instead of
                // null.
                return decl != null ? decl.Exceptions : AptObjectImpl.EMPTY_CLASS_SET;
            }

        }

        public bool ExecutedAlwaysCall
        {
            get
            {
                // Tests the CALLED_ALWAYS bit of the inherited mask.
                return ((mask & CALLED_ALWAYS) != 0);
            }

        }


        /*
        * Returns array of argument expressions
        * The count if arguments matches the number of declared parameters for the method
        */
        public AptExpression[] getArguments()
        {
            return arguments;
        }

        public override bool hasSideEffect()
        {
            return true;
        }

        public override void visit(AptVisitor visitor)
        {
            // Dispatches to the method-call handler, so visitors treat event access exactly like a
            // method call.
            visitor.visitMethodCallExpression(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            visitor.visitExpression(target);
            visitor.visitExpressions(arguments);
        }

        public override bool Equals(object o)
        {
            if (o is AptEventAccessExpressionImpl)
            {
                AptEventAccessExpressionImpl eae = (AptEventAccessExpressionImpl)o;
                // The target comparison handles null: two null targets are equal, and a non-null
                // target must equal the other's target. The arguments are ignored.
                return kind == eae.Kind && eventRef.Equals(eae.eventRef) && (target == null && eae.target == null || target != null && target.Equals(eae.target));
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // A null target contributes 0, which matches Equals treating two null targets as
            // equal.
            return kind ^ this.eventRef.GetHashCode() ^ (target != null ? target.GetHashCode() : 0);
        }

        public bool isDirectInitCall()
        {
            // Always false for event access.
            return false;
        }



        public AptEventAccessExpressionImpl(int kind, object ast, AptType type, AptExpression target, AptEventReference eventRef, AptExpression[] arguments)
            : base(kind, ast, type)
        {
            this.target = target;
            this.eventRef = eventRef;
            this.arguments = arguments;
        }
    }

}
