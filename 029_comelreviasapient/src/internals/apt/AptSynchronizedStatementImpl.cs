/*
 * Models a synchronized statement as a lock expression and a body statement, visited in that
 * order.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptSynchronizedStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptSynchronizedStatement {
        private com.elrevia.sapient.apt.AptExpression expr;

        private com.elrevia.sapient.apt.AptStatement body;

        public com.elrevia.sapient.apt.AptExpression Expression {
            get { return expr; }
        }

        public com.elrevia.sapient.apt.AptStatement Body {
            get { return body; }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitSynchronizedStatement(this); }

        /// <summary>
        /// The expression is visited before the body, matching evaluation order, so a visitor
        /// tracking state sees the lock expression first.
        /// </summary>
        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            visitor.visitExpression(expr);
            visitor.visitStatement(body);
        }

        /// <summary>
        /// Neither argument is checked, so null values pass straight through to the getters and to
        /// the visitor.
        /// </summary>
        public AptSynchronizedStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptExpression expr, com.elrevia.sapient.apt.AptStatement body) : base(5, ast) {
            this.expr = expr;
            this.body = body;
        }
    }
}
