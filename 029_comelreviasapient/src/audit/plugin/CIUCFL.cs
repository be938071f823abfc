/*
 * Reports a for statement whose initializer list or update list has more entries than the
 * "Maximum" parameter allows, giving one message per loop even when both lists are too long.
 */
namespace com.elrevia.sapient.audit.plugin {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.core.plugin.audit;

    public class CIUCFL : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        private long max;

        public CIUCFL() :
                base(STATEMENT_GRP) // statements
        {
        }

        public override void setParameters(IParameterRegistry registry) {
            this.max = registry.getIntegerValue("Maximum", -1);
        }

        public override void visitLoopStatement(AptLoopStatement stmt) {
            // The default of -1 turns the check off; with a maximum of 2, for (i = 0, j = 0, k =
            // 0; ...) is reported.
            if (stmt.Kind!=NodeKind.FOR_STATEMENT || this.max<0)
                return; // for statements only
            if (stmt.Initializers.Length>this.max) {
                this.message(stmt, "AuditCIUCFL.1", null);
                return;
            }
            if (stmt.UpdateStatements.Length>this.max) {
                this.message(stmt, "AuditCIUCFL.1", null);
                return;
            }
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
