/*
 * Reports each switch group that control can fall into from the group before it, unless the
 * group's first case label is preceded by a comment reading no break, nobreak, fall through or
 * falls through. The comparison ignores case and surrounding whitespace.
 */
namespace com.elrevia.sapient.audit.plugin {
    using System;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core.plugin.audit;

    public class BSMC : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public BSMC() :
                base(STATEMENT_GRP | DATAFLOW_REQ) // switch statement
        {
        }

        public override void visitSwitchStatement(AptSwitchStatement stmt) {
            AptSwitchGroup[] groups = stmt.getBody();
            // Starts at 1 because the first group has no group before it to fall from.
            for(int i = 1;i<groups.Length;i++) {
                AptCaseLabel label = groups[i].CaseLabels[0];
                if (groups[i].FallThrogh) {
                    if (!BSMC.hasFallThroughComment(label)) {
                        this.message(groups[i], "AuditBSMC.1", null);
                    }
                }
            }
        }

        private static bool hasFallThroughComment(AptLabel obj) {
            AptComment comment = obj.CommentBefore;
            if (comment!=null) {
                String content = comment.Content.Trim();
                // The whole trimmed comment must match, so "fall through here" does not count.
                if (content.ToUpper().Equals("no break".ToUpper()) || content.ToUpper().Equals("nobreak".ToUpper()) || content.ToUpper().Equals("fall through".ToUpper()) || content.ToUpper().Equals("falls through".ToUpper()))
                    return true;
            }
            return false;
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
