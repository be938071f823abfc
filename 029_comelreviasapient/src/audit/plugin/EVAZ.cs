/*
 * Reports reachable binary expressions whose dataflow domain is known to be zero, using
 * AuditEVAZ.1; plain assignments are exempt even when the value they store is zero.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
	public class EVAZ : AuditRuleImpl
	{
		public EVAZ() : base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		public override void visitBinaryExpression(AptBinaryExpression expr)
		{
			if (expr.Reachable)
			{
				AptValueDomain domain = expr.Domain;
				if (domain != null && Util.isZero(domain) && expr.Kind != AptObject_Fields.ASSIGNMENT_EXPRESSION)
				{
					base.message(expr, "AuditEVAZ.1", null);
				}
			}
		}
	}
}
