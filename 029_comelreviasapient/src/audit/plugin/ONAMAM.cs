/*
 * Reports an abstract method that overrides one or more non-abstract methods anywhere in its
 * overridden closure.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{
	public class ONAMAM : AuditRuleImpl
	{
		public ONAMAM() : base(DECLARATION_GRP)
		{
		}

		public override void visitMethod(AptMethod method)
		{
			IAuditMessage auditMessage = null;
			if (method.Abstract)
			{
				AptMethod[] overriddenClosure = method.OverriddenClosure;
				int i;
				for (i = 0; i < overriddenClosure.Length; i++)
				{
					if (!overriddenClosure[i].Abstract)
					{
						// The main message is created at the first concrete overridden method, and
						// each such method then gets its own AuditONAMAM.2 sub-message under it.
						if (auditMessage == null)
						{
							object[] args = new object[]
							{
								method
							};
							auditMessage = this.message(method, "AuditONAMAM.1", args);
						}
						object[] contextArgs = new object[]
						{
							overriddenClosure[i]
						};
						this.message(auditMessage, overriddenClosure[i], "AuditONAMAM.2", contextArgs);
					}
				}
			}
		}
	}
}
