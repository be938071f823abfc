/*
 * Reports a switch statement whose case labels, summed over all groups, number more than 256; a
 * group with several labels counts each one, and exactly 256 passes.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class TMSSC:AuditRuleImpl
	{
		public TMSSC():base(STATEMENT_GRP)
		{
		}
		
		public override void  visitSwitchStatement(AptSwitchStatement stmt)
		{
			int caseCount = 0;
			AptSwitchGroup[] groups = stmt.getBody();
			for (int i = 0; i < groups.Length; i++)
			{
				caseCount += groups[i].CaseLabels.Length;
			}
            if (caseCount > 256)
			{
				message(stmt, "AuditTMSSC.1");
			}
		}
	}
}
