using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;
using System;
namespace com.elrevia.sapient.audit.plugin
{	public class MDL : AuditRuleImpl
	{
		public MDL() : base( (int)(
                AuditRuleTypes.AUDIT_CHECK_DATA_FLOW | 
                AuditRuleTypes.AUDIT_METHOD_BODY))
		{
		}
		public override void  visitCastExpression( AptCastExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			AptExpression operand = expr.Operand;
			AptType fromType = operand.Type;
			AptType toType = expr.Type;
			// Only narrowing integer casts, where the target type fits into the source type, are
			// checked.
			if (toType.IntegerType && toType.isAssignableTo(fromType))
			{
				AptIntegralDomain sub = getAsIntegral(expr.Domain);
				AptIntegralDomain superDomain = getAsIntegral(operand.Domain);
				if (sub != null && superDomain != null)
				{
					// First compare positional bits.
					if (sub.ZeroBitMask == - 1 && superDomain.ZeroBitMask != - 1)
					{
						// The set bits reflect reachability.
						return ;
					}
					if (sub.OnesBitMask != superDomain.OnesBitMask)
					{
						return ;
					}
					// Then compare ranges: check for unreachability.
					if (superDomain.HighValue < sub.LowValue || superDomain.LowValue > sub.HighValue)
					{
						return ;
					}
					// Now check that it does not fit in range (type values as limits).
					if (superDomain.LowValue >= sub.minTypeValue() && superDomain.HighValue <= sub.maxTypeValue())
					{
						return ;
					}
					// We have established that data flows outside allowed range.
					// Report that bits in mask will never be reached because they are lost in cast.
					long actualMask = ~ superDomain.ZeroBitMask;
					if (actualMask != - 1)
					{
						int superShiftLeft = 64 - superDomain.bitSize();
						int subShiftLeft = 64 - sub.bitSize();
						// Truncates the mask to each type's width; if they differ, some set bits
						// fall outside the target. For a 32 to 8 bit cast with mask 0x1FF, 0x1FF
						// and 0xFF differ.
						if (SupportClass.URShift(actualMask << superShiftLeft, superShiftLeft) != SupportClass.URShift(actualMask << subShiftLeft, subShiftLeft))
						{
							message(expr, "AuditMDL.1", new object[]{actualMask});
						}
					}
				}
			}
		}
		private static AptIntegralDomain getAsIntegral(AptValueDomain domain)
		{
			if (domain is AptNullableDomain)
			{
				return ((AptNullableDomain) domain).nullableAsIntegral();
			}
			return domain.asIntegral();
		}
	}
}
