/*
 * Reports array creation dimensions whose whole value range is negative, that is, whose highest
 * possible value is below zero. Unreachable creations and dimensions without a non-empty integral
 * range are skipped.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class ALN:AuditRuleImpl
	{
		public ALN():base(CHECKER_MULTITHREADED_CORRECTNESS|CHECKER_BAD_PRACTICE)
		{
		}
		
		public override void  visitArrayCreationExpression(AptArrayCreationExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			
			AptExpression[] exps = expr.Dimensions;
			for (int i = 0; i < exps.Length; i++)
			{
				AptExpression dim = exps[i];
				AptIntegralDomain dimRange = dim.Domain.asIntegral();
				if (dimRange != null && !dimRange.isEmpty())
				{
					long dimHi = dimRange.HighValue;
					// Only the high end is tested, so a range of -5..-1 is reported while -1..3 is
					// not.
					if (dimHi < 0)
					{
						message(exps[i], "AuditALN.1", (System.Object) null);
					}
				}
			}
		}
	}
}
