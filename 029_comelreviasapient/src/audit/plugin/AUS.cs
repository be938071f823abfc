/*
 * Reports every call that resolves to java.lang.Thread.sleep, matched by its qualified name. Calls
 * with no resolved method are skipped.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AUS:AuditRuleImpl
	{
		public AUS():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression expr)
		{
			AptMethod m = expr.Method;
			if (m != null)
			{
				String name = m.QualifiedName;
				if ("java.lang.Thread.sleep".Equals(name))
				{
					message(expr, "AuditAUS.1", (System.Object) null);
				}
			}
		}
	}
}
