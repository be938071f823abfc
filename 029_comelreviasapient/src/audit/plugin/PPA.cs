/*
 * Reports fields that are neither final, protected nor private, in any class that is not anonymous
 * and not a struct. With 'Allow package attributes' set, only public fields are reported. Unless
 * 'Formally' is set, a class with no executable fragments is not reported at all.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{
	public class PPA : AuditRuleImpl
	{
		private bool formally;
		private bool allowPackage;
		
		public PPA():base(DECLARATION_GRP){}

		public override void  setParameters(IParameterRegistry registry)
		{
			formally = registry.getBooleanValue("Formally", false);
			allowPackage = registry.getBooleanValue("Allow package attributes", false);
		}
		
		public override void  visitClass(AptClass type)
		{
			if (type.Anonymous || type.Struct)
			{
				return ;
			}
			AptVariable[] attributes = type.Fields;
			for (int i = 0; i < attributes.Length; i++)
			{
				if (attributes[i].Final || attributes[i].Protected || attributes[i].Private)
				{
					continue ;
				}
				// Allowed package fields are skipped; the return below stops scanning the whole class.
				if (allowPackage && !attributes[i].Public)
				{
					continue ;
				}
				if (!formally && type.ExecutableFragments.Length == 0)
				{
					return ;
				}
				message(attributes[i], "AuditPPA.1", attributes[i]);
			}
		}
	}
}
