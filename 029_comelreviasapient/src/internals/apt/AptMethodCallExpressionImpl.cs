using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*  
    * Implementation of the AptParseTreeMethodCallExpression interface.
    */
    public class AptMethodCallExpressionImpl : AptExpressionImpl, AptMethodCallExpression
    {
        private AptExpression target;
        private AptMethodReference methodRef;
        private AptVariableAccessExpression memberExpression;
        private AptExpression[] arguments;

        // returns method that was called
        // if called method is not available due to incomplete information, than null is returned
        public AptMethod Method
        {
            get
            {
                return methodRef != null ? methodRef.Method : null;
            }

        }

        /*
        * Same as getMethod, but method declaration is returned as a result.
        * This allows to get access to method without loading referenced types eagerly
        */
        public override AptDeclaration ReferencedDeclaration
        {
            get
            {
                // When the call came through a member expression, the declaration is taken from
                // that expression, so the method does not need to be resolved.
                return memberExpression != null ? memberExpression.ReferencedDeclaration : Method;
            }

        }

        // If method was called via object instance then returns the expression that evaluated into object
        // On example, object.compareTo(ho) a target would be an access expression that evaluates into 'object'
        // If method is called by name only (e.g. compareTo(e)), than null is returned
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
                return target;
            }

        }

        public override AptClass[] Exceptions
        {
            get
            {
                AptDeclaration decl = Method;
                // An unresolved method reports an empty exception set rather than null.
                return decl != null ? decl.Exceptions : AptObjectImpl.EMPTY_CLASS_SET;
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

        /// <summary>
        /// Every call is assumed to have side effects.
        /// </summary>
        public override bool hasSideEffect()
        {
            return true;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitMethodCallExpression(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            visitor.visitExpression(target);
            if (memberExpression != null)
            {
                visitor.visitExpression(memberExpression);
            }
            visitor.visitExpressions(arguments);
        }

        bool compareMetodRef(AptMethodCallExpressionImpl o)
        {
            // Two references are equal when both are null, when both have unresolved declarations,
            // or when they are equal by Equals.
            return (methodRef == null && o.methodRef == null) || (methodRef != null && o.methodRef != null && methodRef.Declaration == null && o.methodRef.Declaration == null) || (methodRef != null && o.methodRef != null && methodRef.Equals(o.methodRef));
        }

        bool compareTarget(AptMethodCallExpressionImpl o)
        {
            return (target == null && o.target == null) || (target != null && o.target != null && target.Equals(o.target));
        }

        public override bool Equals(object o)
        {
            // The cast assumes base.Equals accepts only objects of a compatible type.
            if (base.Equals(o) && compareMetodRef((AptMethodCallExpressionImpl)o) && compareTarget((AptMethodCallExpressionImpl)o))
            {
                AptExpression[] a = ((AptMethodCallExpressionImpl)o).arguments;
                if (a == null && arguments == null)
                {
                    return true;
                }
                else if (a != null && arguments != null && a.Length == arguments.Length)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        // A null argument on the other side makes the whole comparison false, even
                        // when this side is also null.
                        if (a[i] != null && a[i].Equals(arguments[i]))
                        {
                            //All's ok
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        public bool isDirectInitCall()
        {
            return isDirectInit;
        }

        public void setDirectInitCall(bool isDirectInit)
        {
            this.isDirectInit = isDirectInit;
        }
        private bool isDirectInit = false;


        /// <summary>
        /// Resolves through a method reference; memberExpression stays null.
        /// </summary>
        public AptMethodCallExpressionImpl(int kind, object ast, AptType type, AptExpression target, AptMethodReference methodRef, AptExpression[] arguments)
            : base(kind, ast, type)
        {
            this.target = target;
            this.methodRef = methodRef;
            this.arguments = arguments;
        }


        /// <summary>
        /// Resolves through a member expression; methodRef stays null, so Method returns null.
        /// </summary>
        public AptMethodCallExpressionImpl(int kind, object ast, AptType type, AptExpression target, AptVariableAccessExpression memberExpression, AptExpression[] arguments)
            : base(kind, ast, type)
        {
            this.target = target;
            this.memberExpression = memberExpression;
            this.arguments = arguments;
        }
    }

}
