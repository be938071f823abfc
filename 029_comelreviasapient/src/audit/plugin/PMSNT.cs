/*
 * Reports overloads that are not declared together. For each method name, the first later method
 * of that name that follows a method with a different name is reported, once per name. Example:
 * methods a, b, a report the second a.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class PMSNT : AuditRuleImpl
	{
		public PMSNT():base(DECLARATION_GRP){}

		public override void  visitClass(AptClass type)
		{
			AptMethod[] methods = type.Methods;
			bool[] processed = new bool[methods.Length];
			for (int i = 0; i < methods.Length; i++)
			{
				if (processed[i])
				{
					continue ;
				}
				System.String name = methods[i].Name;
				bool first = true;
				bool error = true;
				for (int j = i + 1; j < methods.Length; j++)
				{
					if (processed[j])
					{
						continue ;
					}
					if (methods[j].Name.Equals(name))
					{
						if (!first && error)
						{
							message(methods[j], "AuditPMSNT.1", methods[j]);
							error = false;
						}
						// processed marks every same-named method, so each name's group is scanned
						// only from its first member.
						processed[j] = true;
					}
					else
					{
						first = false;
					}
				}
			}
		}
	}
}
