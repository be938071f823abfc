/*
 * Models a using statement as the acquired resources and a body statement. The resources are held
 * as a general AptObject, so visitors reach both parts through the generic visit method.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptUsingStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptUsingStatement {
        /// <summary>
        /// Typed as the general AptObject rather than an expression or declaration, which is why
        /// visitChildren cannot use a typed visit call.
        /// </summary>
        private com.elrevia.sapient.apt.AptObject resources;

        private com.elrevia.sapient.apt.AptStatement body;

        public com.elrevia.sapient.apt.AptObject AcquiredResources {
            get { return resources; }
        }

        public com.elrevia.sapient.apt.AptStatement Body {
            get { return body; }
        }

        public AptUsingStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptObject resources, com.elrevia.sapient.apt.AptStatement body) : base(22, ast) {
            this.resources = resources;
            this.body = body;
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitUsingStatement(this); }

        /// <summary>
        /// Resources are visited before the body, in the order they appear in source.
        /// </summary>
        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            visitor.visit(resources);
            visitor.visit(body);
        }
    }
}
