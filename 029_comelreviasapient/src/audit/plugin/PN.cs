/*
 * Reports a compilation unit whose package name does not start with one of the configured domains.
 * setParameters fills validDomains from the ids in the domain-list parameter. visitCompilationUnit
 * then compares the part of the package name before the first dot against that set and skips the
 * default package.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;

using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin
{
	public class PN : AuditRuleImpl
	{
		private const int LIST_TYPE = 5;

		private Hashset validDomains = new Hashset();

		public PN():base(DECLARATION_GRP){}

		public override void  setParameters(IParameterRegistry registry)
		{
			IListParameter domains = (IListParameter) registry.getParameter("domain-list", LIST_TYPE);
			if (domains != null)
			{
				IParameter[] parameters = domains.getParameters(false);
				for (int i = 0; i < parameters.Length; i++)
				{
					validDomains.Add(parameters[i].Id);
				}
			}
		}
		
		public override void  visitCompilationUnit(AptCompilationUnit cu)
		{
			AptPackage pkg = cu.getPackage();
			if (pkg != null && !pkg.DefaultPackage)
			{
				if (!validDomain(pkg.QualifiedName))
				{
					message(pkg, "AuditPN.1", pkg.QualifiedName);
				}
			}
		}
		
		private bool validDomain(System.String pkgName)
		{
			int index = pkgName.IndexOf((System.Char) '.');
			// Example: org.example.util yields org; a name without a dot is compared whole.
			return validDomains.Contains(index >= 0 ? pkgName.Substring(0, (index) - (0)) : pkgName);
		}
	}
}
