/*
 * Reports each string literal whose value contains a line feed or a carriage return. Other literal
 * kinds are ignored, and the message carries no arguments.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AHCLS:AuditRuleImpl
	{
		public AHCLS():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitLiteralExpression(AptLiteralExpression expr)
		{
			if (expr.Kind == AptExpression_Fields.STRING_LITERAL_EXPRESSION)
			{
				String s = (String) expr.Value;
				if (s.IndexOf('\n') >= 0 || s.IndexOf('\r') >= 0)
				{
					message(expr, "AuditAHCLS.1", (System.Object) null);
				}
			}
		}
	}
}
