/*
 * Warns when a call inside a foreach loop looks like it changes the collection being enumerated.
 * Starting from the call, it walks up through the parents until it reaches the enclosing method.
 * At the first foreach whose enumerable equals the call's target, it checks the callee name and
 * then stops.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using System;
namespace com.elrevia.sapient.audit.plugin
{	public class MCE : AuditRuleImpl
	{
		public MCE() : base(AuditRuleTypes.AUDIT_METHOD_BODY)
		{
		}
		public override void  visitMethodCallExpression( AptMethodCallExpression expr)
		{
			AptMethod method = expr.DeclaringMethod;
			AptExpression target = expr.Target;
			if (method == null || target == null)
			{
				return ;
			}
			for (AptObject ancestor = expr; (ancestor = ancestor.getParent()) != method; )
			{
				if (ancestor is AptForeachStatement)
				{
					AptExpression enumerable = ((AptForeachStatement) ancestor).EnumerableCollection;
					if (target.Equals(enumerable))
					{
						AptMethod m = expr.Method;
						if (m != null)
						{
							string name = m.Name;
							// Substring, case-sensitive match: AddRange and Added both trigger,
							// while add does not.
							if (name.IndexOf("Remove") >= 0 || name.IndexOf("Delete") >= 0 || name.IndexOf("Insert") >= 0 || name.IndexOf("Add") >= 0)
							{
								message(expr, "AuditMCE.1", new object[]{m});
							}
						}
						break;
					}
				}
			}
		}
	}
}
