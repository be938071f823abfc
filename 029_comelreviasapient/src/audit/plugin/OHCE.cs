using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{
	/// <summary>
	/// Reports a class that publicly defines only one of equals and hashCode, or only one of Equals
	/// and GetHashCode.
	/// </summary>
	public class OHCE : AuditRuleImpl
	{
		public OHCE() : base(4)
		{
		}

		public override void visitClass(AptClass type)
		{
			bool flag = false;
			bool flag2 = false;
			if (type.Language == 1)
			{
				AptMethod aptMethod = type.findMethod("equals(java.lang.Object)", false);
				flag = (aptMethod != null && aptMethod.Public);
				AptMethod aptMethod2 = type.findMethod("hashCode()", false);
				flag2 = (aptMethod2 != null && aptMethod2.Public);
			}
			else if (type.Language == 2 || type.Language == 4 || (type.Language == 16 && type.DotNetLanguage) || type.Language == 8)
			{
				AptMethod aptMethod3 = type.findMethod("Equals(object)", false);
				// For .NET languages a method only counts when it overrides, so a "new" Equals is
				// not treated as a definition.
				flag = (aptMethod3 != null && aptMethod3.Public && aptMethod3.Override);
				AptMethod aptMethod4 = type.findMethod("GetHashCode()", false);
				flag2 = (aptMethod4 != null && aptMethod4.Public && aptMethod4.Override);
			}
			if (flag && !flag2)
			{
				string key = ((type.Language == 1) ? "AuditOHCE.1.1" : "AuditOHCE.1.2");
				object[] array = new object[]
				{
					type
				};
				this.message(type, key, array);
				return;
			}
			if (!flag && flag2)
			{
				string key = ((type.Language == 1) ? "AuditOHCE.2.1" : "AuditOHCE.2.2");
				object[] array = new object[]
				{
					type
				};
				this.message(type, key, array);
			}
		}
	}
}
