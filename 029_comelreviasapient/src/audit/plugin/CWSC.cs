/*
 * Reports a class whose simple name, placed after the java.lang prefix, resolves to a type through
 * System.Type.GetType.
 */
using System;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.plugin
{

	public class CWSC:AuditRuleImpl
  {
		
		public CWSC():base(DECLARATION_GRP)
      {
		}
		
		public override void  visitClass(AptClass type)
		{
			string name = type.Name;
			try
			{
				string javaName = "java.lang." + name;
				// With throwOnError set to true, a failed lookup throws and the empty catch skips
				// the report.
				System.Type.GetType(javaName, true);
				message(type, "AuditCWSC.1", new System.Object[]{javaName});
			}
			catch (System.Exception)
			{
			}
		}
	}
}
