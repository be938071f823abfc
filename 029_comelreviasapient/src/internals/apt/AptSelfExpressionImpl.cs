/*
 * Models a self-reference expression, optionally qualified by a base expression, whose referenced
 * class is read from its static type. Visitors get the node itself and then its base as the single
 * child.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptSelfExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptSelfExpression {
        private com.elrevia.sapient.apt.AptExpression baseExpr;

        /// <summary>
        /// Read through the node's type rather than stored here, so the result is whatever that
        /// type reports as its class.
        /// </summary>
        public com.elrevia.sapient.apt.AptClass ReferencedClass {
            get { return type.ReferencedClass; }
        }

        public com.elrevia.sapient.apt.AptExpression Base {
            get { return baseExpr; }
        }

        public AptSelfExpressionImpl(int kind, System.Object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression baseExpr) : base(kind, ast, type) { this.baseExpr = baseExpr; }

        /// <summary>
        /// Chains to the full constructor with a null base, which later reaches visitChildren
        /// unchanged.
        /// </summary>
        public AptSelfExpressionImpl(int kind, System.Object ast, com.elrevia.sapient.apt.AptType type) : this(kind, ast, type, null) { }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitSelfExpression(this); }

        /// <summary>
        /// Passes the base on even when it is null, leaving null handling to visitExpression.
        /// </summary>
        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitExpression(baseExpr); }
    }
}
