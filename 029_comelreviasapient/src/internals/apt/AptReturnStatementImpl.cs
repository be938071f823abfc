/*
 * Models a return statement as a tree node holding the optional returned expression and reporting
 * it to a visitor as its one child.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptReturnStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptReturnStatement {
        private com.elrevia.sapient.apt.AptExpression expr;

        public com.elrevia.sapient.apt.AptExpression ReturnExpression {
            get { return expr; }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitReturnStatement(this); }

        /// <summary>
        /// The expression is handed over without a null check, so for a yield-break node, built
        /// with a null expression, visitExpression receives null.
        /// </summary>
        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitExpression(expr); }

        public AptReturnStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptExpression expr) : base(7, ast) { this.expr = expr; }
    }
}
