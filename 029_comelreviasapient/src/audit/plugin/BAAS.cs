/*
 * Reports conditional expressions whose two branches are equal, and if statements whose then and
 * else branches are equal, judged by Equals on the tree nodes.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class BAAS:AuditRuleImpl
	{
		public BAAS():base(CHECKER_CORRECTNESS)
		{
		}
		
		public override void  visitConditionalExpression(AptConditionalExpression expr)
		{
			if (expr.TrueExpression.Equals(expr.FalseExpression))
			{
				message(expr, "AuditBAAS.1", (System.Object) null);
			}
		}
		
		public override void  visitIfStatement(AptIfStatement stmt)
		{
			// Checking the then branch for null first keeps Equals from being called on null.
			if (stmt.ThenStatement != null && stmt.ThenStatement.Equals(stmt.ElseStatement))
			{
				message(stmt, "AuditBAAS.2", (System.Object) null);
			}
		}
	}
}
