/*
 * Reports a synchronized method that fails Util.isReadWriteMethod. It stays silent if any method
 * it overrides is synchronized too.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class SM:AuditRuleImpl
	{
		
		public SM():base(DECLARATION_GRP)
		{
		}
		
		public override void  visitMethod(AptMethod method)
		{
			if (method.Synchronized && !Util.isReadWriteMethod(method))
			{
				AptMethod[] parent = method.getOverridden();
				for (int i = 0; i < parent.Length; i++)
				{
					if (parent[i].Synchronized)
					{
						return ;
					}
				}
				
				message(method, "AuditSM.1", method);
			}
		}
	}
}
