/*
 * Models a try statement as a compound body, an array of catch clauses and an optional finally
 * clause. All three are fixed at construction. Visitors walk them in source order: body, then
 * handlers, then finally.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptTryStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptTryStatement {
        private com.elrevia.sapient.apt.AptCompoundStatement body;

        private com.elrevia.sapient.apt.AptFinallyClause finallyClause;

        private com.elrevia.sapient.apt.AptCatchClause[] handlers;

        public com.elrevia.sapient.apt.AptCompoundStatement Body {
            get { return body; }
        }

        public com.elrevia.sapient.apt.AptCatchClause[] CatchClauses {
            get { return handlers; }
        }

        public com.elrevia.sapient.apt.AptFinallyClause FinallyClause {
            get { return finallyClause; }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitTryStatement(this); }

        /// <summary>
        /// The order mirrors execution: body, then catch handlers, then finally. The finally clause
        /// goes to the generic visit without a null check, so a try without finally passes null
        /// there.
        /// </summary>
        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            visitor.visitStatement(body);
            visitor.visit(handlers);
            visitor.visit(finallyClause);
        }

        /// <summary>
        /// No argument is validated; null values reach the getters and visitChildren unchanged.
        /// </summary>
        public AptTryStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptCompoundStatement body, com.elrevia.sapient.apt.AptCatchClause[] handlers, com.elrevia.sapient.apt.AptFinallyClause finallyClause) : base(4, ast) {
            this.body = body;
            this.handlers = handlers;
            this.finallyClause = finallyClause;
        }
    }
}
