/*
 * Reports each call whose resolved method has the qualified name java.lang.Thread.yield;
 * unresolved calls are ignored.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AUY:AuditRuleImpl
	{
		public AUY():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression expr)
		{
			AptMethod method = expr.Method;
			if (method != null && "java.lang.Thread.yield".Equals(method.QualifiedName))
			{
				message(expr, "AuditAUY.1", (System.Object) null);
			}
		}
	}
}
