using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Finds switch statements with too small or too large selectors.
	/// </summary>
    public class MMCSS : AuditRuleImpl
    {
        public MMCSS() : base(STATEMENT_GRP | DATAFLOW_REQ)
        {
        }

        public override void visitSwitchStatement(AptSwitchStatement stmt)
        {
            // A default label already covers every selector value, and unreachable code has no
            // meaningful value domain.
            if (!stmt.Reachable || stmt.DefaultGroup != null)
            {
                return; // analysis is untrustworthy
            }
            AptExpression sel = stmt.Selector;
            // The selector's value range comes from data-flow analysis; an unknown or empty range
            // ends the check.
            AptIntegralDomain bits = sel.Domain.asIntegral();
            if (bits == null || bits.isEmpty())
            {
                return;
            }
            long selStart = bits.LowValue;
            long selEnd = bits.HighValue;

            // cheating, but requires iterating over labels again (so no big performance penalty),
            // and it doesn't matter to much if selStart and selEnd are closer to each other
            long minCase = long.MaxValue;
            long maxCase = long.MinValue;
            AptCaseLabel[] caseLabels = stmt.CaseLabels;
            // Only each label's low value is used to find the lowest and highest case.
            for (int i = 0; i < caseLabels.Length; i++)
            {
                AptExpression label = caseLabels[i].Condition;
                AptIntegralDomain values = label.Domain.asIntegral();
                if (values != null && !values.isEmpty())
                {
                    long start = values.LowValue;
                    if (start < minCase)
                    {
                        minCase = start;
                    }
                    if (start > maxCase)
                    {
                        maxCase = start;
                    }
                }
            }
            // Reports when the selector can take a value below the lowest case or above the
            // highest case.
            if (selStart < minCase || selEnd > maxCase)
            {
                message(stmt, "AuditMMCSS.1", sel.ReferencedDeclaration, minCase, maxCase);
            }
        }
    }
}
