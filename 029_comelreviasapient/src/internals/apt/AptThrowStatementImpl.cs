/*
 * Models a throw statement with an optional thrown expression, which is its only child for
 * visitors.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptThrowStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptThrowStatement {
        private com.elrevia.sapient.apt.AptExpression expr;

        public com.elrevia.sapient.apt.AptExpression Expression {
            get { return expr; }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitThrowStatement(this); }

        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            // A null expression is skipped here, unlike the return statement, which passes null to
            // the visitor.
            if (expr != null) {
                visitor.visitExpression(expr);
            }
        }

        public AptThrowStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptExpression expr) : base(8, ast) { this.expr = expr; }
    }
}
