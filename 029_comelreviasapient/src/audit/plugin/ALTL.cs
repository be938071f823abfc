/*
 * Reports array creation dimensions whose lowest possible value is at least 1073741823, so a
 * dimension is flagged only when every value in its range reaches that limit.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class ALTL:AuditRuleImpl
	{
		public ALTL():base(CHECKER_MULTITHREADED_CORRECTNESS|CHECKER_BAD_PRACTICE)
		{
		}
		
		public override void  visitArrayCreationExpression(AptArrayCreationExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			
			AptExpression[] dims = expr.Dimensions;
			for (int i = 0; i < dims.Length; i++)
			{
				AptExpression dimExpr = dims[i];
				
				com.elrevia.sapient.dataflow.values.AptIntegralDomain dimRange = dimExpr.Domain.asIntegral();
				if (dimRange != null && !dimRange.isEmpty())
				{
					long dim = dimRange.LowValue;
					
					// Because the low end is used, a range such as 5..2000000000 passes, since the
					// dimension can still be small.
					if (dim >= 1073741823L)
					{
						message(dimExpr, "AuditALTL.1", new System.Object[]{dimRange});
					}
				}
			}
		}
	}
}
