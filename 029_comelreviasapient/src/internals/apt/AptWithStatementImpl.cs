/*
 * Models a with statement as an array of expressions and a body statement. Visitors see each
 * expression in order and then the body.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptWithStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptWithStatement {
        private com.elrevia.sapient.apt.AptExpression[] expr;

        private com.elrevia.sapient.apt.AptStatement body;

        public com.elrevia.sapient.apt.AptExpression[] Expressions {
            get { return expr; }
        }

        public com.elrevia.sapient.apt.AptStatement Body {
            get { return body; }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitWithStatement(this); }

        /// <summary>
        /// A null or empty expression array is skipped without error, but the body is always handed
        /// to visitStatement, even when null.
        /// </summary>
        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            if (expr != null && expr.Length > 0) {
                for (int i = 0; i < expr.Length; i++) {
                    visitor.visitExpression(expr[i]);
                }
            }
            visitor.visitStatement(body);
        }

        /// <summary>
        /// The array is stored as given, not copied, so changes by the caller show through
        /// Expressions.
        /// </summary>
        public AptWithStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptExpression[] expr, com.elrevia.sapient.apt.AptStatement body) : base(29, ast) {
            this.expr = expr;
            this.body = body;
        }
    }
}
