/*
 * Reports every switch statement that has no default group; the rule keeps no state.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class SSSIDC:AuditRuleImpl
	{
		public SSSIDC():base(STATEMENT_GRP)
		{
		}
		
		public override void  visitSwitchStatement(AptSwitchStatement stmt)
		{
			if (stmt.DefaultGroup == null)
			{
				message(stmt, "AuditSSSIDC.1");
			}
		}
	}
}
