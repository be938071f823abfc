/*
 * Reports reachable explicit casts to a type assignable to the operand's type when dataflow
 * domains show lost bits or disjoint value ranges.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
	public class DL : AuditRuleImpl
	{
		public DL() : base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		
		public override void visitCastExpression(AptCastExpression expr) {
			if (!expr.Reachable || expr.ImplicitCast || !expr.Type.isAssignableTo(expr.Operand.Type)) {
				return;
			} 
			
			AptIntegralDomain source = getIntegralDomain(expr.Domain);
			AptIntegralDomain dest = getIntegralDomain(expr.Operand.Domain);
			
			// A missing, non-integral or empty domain skips the check. Example: an operand range
			// of 300 to 400 against a cast range of 0 to 255 gives dest.LowValue 300 above
			// source.HighValue 255, so AuditDL.1 is reported.
			if (source != null && dest != null && !source.isEmpty() && !dest.isEmpty()) {
				if (source.ZeroBitMask == -1L && dest.ZeroBitMask != -1L) {
					message(expr, "AuditDL.1"); // Possible loss of precision
				} else if (dest.HighValue < source.LowValue || dest.LowValue > source.HighValue) {
					message(expr, "AuditDL.1"); // Possible loss of precision
				}
			}
		}
		
		private static AptIntegralDomain getIntegralDomain(AptValueDomain val) {
			if (val is AptNullableDomain) {
				// Nullable domains are unwrapped to their value domain before conversion.
				val = ((AptNullableDomain)val).ValDomain;
			}
			return (val != null) ? val.asIntegral() : null;
		}
	}
}
