/*
 * Reports private object fields that are assigned a value which is never read, naming the field in
 * AuditFUTV.1.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{
	public class FUTV : AuditRuleImpl
	{
		public FUTV() : base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		public override void analyzeVariable(AptVariable var)
		{
			if (var.Private && var.ObjectField && !var.ValueUsed && var.ValueSet)
			{
				base.message(var, "AuditFUTV.1", new object[]
				{
					var
				});
			}
		}
	}
}
