/*
 * Reports dereferences whose base the dataflow domain marks as null. This covers member access and
 * explicit casts from a nullable type to a builtin type. Both checks skip unreachable code. The
 * access check also ignores address-of expressions and accesses with no base, and the cast check
 * ignores implicit casts.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class ANR:AuditRuleImpl
	{
		public ANR():base(CHECKER_MULTITHREADED_CORRECTNESS|CHECKER_BAD_PRACTICE)
		{
		}
		
		public override void  visitAccessExpression(AptAccessExpression expr)
		{
			AptExpression baseExpr = expr.Reference;
			if (baseExpr == null)
			{
				return ;
			}
			
			if (!expr.Reachable)
			{
				return ;
			}
			
			// don't visit address-of expression
			if (expr.Kind == AptExpression_Fields.ADDRESS_OF)
			{
				return ;
			}
			
			AptValueDomain refDomain = baseExpr.Domain;
			if (refDomain is AptObjectDomain)
			{
				if (((AptObjectDomain) refDomain).Null)
				{
					// This message points at the base expression, while in the cast case it points
					// at the cast itself.
					message(baseExpr, "AuditANR.1", (System.Object) null);
				}
			}
		}
		
		public override void  visitCastExpression(AptCastExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			
			if (expr.ImplicitCast)
			{
				return ;
			}
			
			AptExpression operand = expr.Operand;
			if (!operand.Type.isNullable())
			{
				return ;
			}
			
			if (!expr.Type.BuitlinType)
			{
				return ;
			}
			
			AptValueDomain od = operand.Domain;
			if (od is AptObjectDomain)
			{
				if (((AptObjectDomain) od).Null)
				{
					message(expr, "AuditANR.1", (System.Object) null);
				}
			}
		}
	}
}
