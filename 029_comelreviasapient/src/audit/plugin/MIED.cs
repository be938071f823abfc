/*
 * Reports enums whose constant values are mostly consecutive but contain duplicates or small gaps,
 * and offers an autofix that renumbers them. visitVariable acts once per enum, on its first
 * constant. It goes on only when the enum has enough constants and hasViolation judges the values
 * a broken sequence. It then builds a message with one sub-message per duplicate or gap.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Finds enum with incorrect enumeration
	/// </summary>
    public class MIED : AuditRuleImpl
    {
        private int minElements;
        private int maxPercentOfSuccessiveOrderViolations;
        private int maxGap;
        private bool duplicatesOnly;

        public MIED() : base(DECLARATION_GRP | DATAFLOW_REQ)
        {
        }

        public override void setParameters(IParameterRegistry registry)
        {
            // Defaults: at least 10 constants, at most 20 percent gaps, gaps of at most 100, and
            // gaps reported along with duplicates.
            minElements = (int)registry.getIntegerValue("MinElements", 10);
            maxPercentOfSuccessiveOrderViolations = (int)registry.getIntegerValue("MaxViolationsPercent", 20);
            maxGap = (int)registry.getIntegerValue("MaxGap", 100);
            duplicatesOnly = registry.getBooleanValue("DuplicatesOnly", false);
        }

        // called by API for each identifier defined in the source code
        public override void visitVariable(AptVariable var)
        {
            EnumData ed = EnumData.locateEnum(var);
            if (ed == null)
            {
                return; // not an enum constant
            }

            // does any violation has occured ?
            AptVariable[] consts = ed.Constants;
            // Every constant of the enum is visited, so comparing with consts[0] makes the check
            // run once per enum.
            if (consts.Length < minElements || consts[0] != var)
            {
                return; // not enough elements or current variable is not first in the list of enums
            }

            if (!hasViolation(consts))
            {
                return;
            }
             IAuditMessage msg=  message(var,"AuditMIED.1");
            if (msg == null)
            {
                return;
            }

            for (int i = 1; i < consts.Length; i++)
            {
                AptVariable first = consts[i - 1];
                AptVariable curr = consts[i];
                int id1 = EnumData.getValue(first);
                int id2 = EnumData.getValue(curr);

                if (id1 == id2)
                {
                    message(msg,consts[i], "AuditMIED.2");
                }
                else if (id1 + 1 != id2 && !duplicatesOnly)
                {
                    message(msg,consts[i], "AuditMIED.3");
                }
            }
            // The autofix renumbers all constants starting from the first constant's current
            // value.
            RefactoringAutofixFactory.reEnumerate(msg, getAutoFixName(msg), EnumData.getValue(consts[0]), consts);
        }

        private bool hasViolation(AptVariable[] constants)
        {
            int duplicates = 0;
            int order_violations = 0;
            for (int i = 1; i < constants.Length; i++)
            {
                AptVariable first = constants[i - 1];
                AptVariable curr = constants[i];
                int currId = EnumData.getValue(first);
                int nextId = EnumData.getValue(curr);

                // A decreasing value or a jump larger than MaxGap means the values are not a plain
                // sequence, so the enum is not reported at all.
                if (nextId < currId || nextId > currId + maxGap)
                {
                    return false; // non-comparable constants, do not continue
                }
                if (currId == nextId)
                {
                    duplicates++;
                }
                else if (!(currId + 1 == nextId))
                {
                    order_violations++;
                }
            }

            // The percentage is taken over the constant count with integer division. 10 constants
            // with 2 gaps give 2*100/10 = 20, which passes the default of 20; 3 gaps give 30 and
            // nothing is reported.
            if (order_violations * 100 / constants.Length <= maxPercentOfSuccessiveOrderViolations)
            {
                // check duplicates
                if (duplicates != 0 || !duplicatesOnly && order_violations != 0)
                {
                    // there is a violation in enumeration, check them
                    return true;
                }
            }
            return false;
        }
    }
}
