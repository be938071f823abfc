/*
 * Reports each assignment through a plain identifier whose referenced variable is neither an out
 * nor a ref parameter. Other expression kinds, reads and unresolved variables are skipped.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AFP:AuditRuleImpl
	{
		public AFP():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitVariableAccessExpression(AptVariableAccessExpression expr)
		{
			AptVariable var = expr.ReferencedVariable;
			// isViolation is true when the access should be skipped, so the message is issued when
			// it is false.
			bool isViolation = 
				(expr.Kind != AptExpression_Fields.IDENTIFIER_EXPRESSION) 
					|| (!expr.LValue) 
					|| (var == null || var.OutParameter || var.RefParameter);
			if (!isViolation)
			{
				message(expr, "AuditAFP.1", new System.Object[]{expr.ReferencedDeclaration});
			}
		}
	}
}
