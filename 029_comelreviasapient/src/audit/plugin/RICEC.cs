/*
 * Uses dataflow value ranges to report reachable relational comparisons in which the ranges of the
 * two operands meet at a single end value.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
	public class RICEC : AuditRuleImpl
	{
		private const int LT_EXPRESSION = 125;
		private const int GT_EXPRESSION = 126;
		private const int GE_EXPRESSION = 132;
		private const int LE_EXPRESSION = 133;

		public RICEC():base(EXPRESSION_GRP | DATAFLOW_REQ){}

		public override void  visitBinaryExpression(AptBinaryExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}

			AptIntegralDomain ldomain, rdomain;
			switch (expr.Kind)
			{
				case GT_EXPRESSION:
				case GE_EXPRESSION:
					ldomain = getIntegralDomain(expr.LeftOperand.Domain);
					rdomain = getIntegralDomain(expr.RightOperand.Domain);
					// For > and >=, the left operand's lowest value is compared with the right
					// operand's highest. Example: left in [5, 10] and right in [0, 5] gives 5 == 5
					// and a report.
					if (ldomain != null && rdomain != null && ldomain.LowValue == rdomain.HighValue)
					{
						message(expr, "AuditRICEC.1");
					}
					break;
					
				case LT_EXPRESSION:
				case LE_EXPRESSION:
					ldomain = getIntegralDomain(expr.LeftOperand.Domain);
					rdomain = getIntegralDomain(expr.RightOperand.Domain);
					// For < and <= the ends are swapped, so the left's highest value is compared
					// with the right's lowest.
					if (ldomain != null && rdomain != null && ldomain.HighValue == rdomain.LowValue)
					{
						message(expr, "AuditRICEC.1");
					}
					break;
			}
		}
		
		private static AptIntegralDomain getIntegralDomain(AptValueDomain val)
		{
			// A nullable domain is unwrapped to its value domain. A missing domain, or one with no
			// integral form, gives null and no report.
			if (val is AptNullableDomain)
			{
				val = ((AptNullableDomain) val).ValDomain;
			}
			if (val != null)
			{
				return val.asIntegral();
			}
			return null;
		}
	}
}
