/*
 * Uses the dataflow value domains of a switch selector and its case labels to report labels that
 * do not fit the selector's domain. A label is reported when its low value lies outside the
 * selector's low-to-high range. It is also reported when the complements of both zero bit masks
 * are nonzero and have no bit in common.
 */
namespace com.elrevia.sapient.audit.plugin {
    using System;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core.plugin.audit;
    using com.elrevia.sapient.dataflow.values;

    public class CLU : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public CLU() :
                base(STATEMENT_GRP | DATAFLOW_REQ) // switch statement
        {
        }

        public override void visitSwitchStatement(AptSwitchStatement stmt) {
            AptExpression selector = stmt.Selector;
            AptValueDomain dom = selector.Domain;
            if (dom is AptIntegralDomain && !dom.isEmpty()) {
                AptIntegralDomain domain = (AptIntegralDomain)dom;
                long low = domain.LowValue;
                long high = domain.HighValue;
                // The complement of ZeroBitMask is compared by bitwise AND: masks 0x0F and 0x30
                // share no bit, so such a label is reported even when it lies inside the range.
                long selectorBitMask = ~domain.ZeroBitMask;
                AptCaseLabel[] labels = stmt.CaseLabels;
                for(int i = 0;i<labels.Length;i++) {
                    AptExpression label = labels[i].Condition;
                    // Labels without a condition, or whose domain is not a non-empty integral one,
                    // are skipped.
                    if (label!=null) {
                        AptValueDomain labelDom = label.Domain;
                        if (labelDom is AptIntegralDomain && !labelDom.isEmpty()) {
                            AptIntegralDomain domainLabel = (AptIntegralDomain)labelDom;
                            long lowLabel = domainLabel.LowValue;
                            long bitMask = ~domainLabel.ZeroBitMask;
                            // Only the label's low value is tested against the selector's range.
                            if ((selectorBitMask!=0 && bitMask!=0 && (selectorBitMask&bitMask)==0) || (lowLabel<low || lowLabel>high)) {
                                Object[] fmt;
                                if (lowLabel>=low && lowLabel<=high) {
                                    // label does not match the selector's bit mask
                                    fmt = new Object[] { bitMask, selectorBitMask};
                                } else {
                                    // label is out of the selector's range
                                    fmt = new Object[] { domainLabel, domain};
                                }
                                this.message(label, "AuditCLU.1", fmt);
                            }
                        }
                    }
                }
            }
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
