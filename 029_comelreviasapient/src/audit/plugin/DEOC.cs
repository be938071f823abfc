/*
 * Flags each constructor that takes exactly one parameter and is not declared explicit, reporting
 * AuditDEOC.1 on it.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class DEOC : AuditRuleImpl
	{
		public DEOC() : base(DECLARATION_GRP)
		{
		}
		
		public override void visitMethod(AptMethod method) {
			if (method.Constructor 
				&& method.getParameters().Length == 1
				&& !method.Explicit ) 
			{
				message(method, "AuditDEOC.1");
			}
		}
	}
}
