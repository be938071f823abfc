/*
 * Reports non-static, non-virtual methods that redefine a non-virtual method with the same
 * signature in some superclass. Private methods on either side are skipped unless check-private is
 * set, which it is by default.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
	public class RINF : AuditRuleImpl
	{
		private bool checkPrivate;
		
		public RINF():base(DECLARATION_GRP){}

		public override void  visitMethod(AptMethod method)
		{
			if (!checkPrivate && method.Private)
			{
				// Methods scope is turned off, we will not process this method
			}
			else if (!method.Static && !method.Virtual)
			{
				checkParent(method, method.DeclaringClass, null, new Hashset());
			}
		}
		
		private void  checkParent(AptMethod method, AptClass parent, com.elrevia.sapient.core.plugin.audit.IAuditMessage amessage, Hashset visited)
		{
			if (parent == null)
			{
				return ;
			}
			AptClass[] extend = parent.getSuperClass();
			// visited holds the classes already visited so shared bases are not searched twice.
			visited.Add(parent);
			for (int i = 0; i < extend.Length; i++)
			{
				if (visited.Contains(extend[i]))
				{
					continue ;
				}
				visited.Add(parent);
				// Each match with a non-virtual method that is within the private scope adds a
				// report.
				AptMethod other = extend[i].findMethod(method.Signature, false);
				if (other != null && !other.Virtual && (checkPrivate || !other.Private))
				{
					// redefinition found
					if (amessage == null)
					{
						amessage = message(method, "AuditRINF.1");
					}
					if (amessage != null)
						message(amessage, other, "AuditRINF.2", null);
				}
				// Recursion continues up through every superclass, whether it matched or not.
				checkParent(method, extend[i], amessage, visited);
			}
		}

		public override void  setParameters(com.elrevia.sapient.core.IParameterRegistry registry)
		{
			checkPrivate = registry.getBooleanValue("check-private", true);
		}
	}
}
