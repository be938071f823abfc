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
			bool definesEquals = false;
			bool definesHashCode = false;
			if (type.Language == AptObject_Fields.JAVA_LANGUAGE)
			{
				AptMethod aptMethod = type.findMethod("equals(java.lang.Object)", false);
				definesEquals = (aptMethod != null && aptMethod.Public);
				AptMethod aptMethod2 = type.findMethod("hashCode()", false);
				definesHashCode = (aptMethod2 != null && aptMethod2.Public);
			}
			else if (type.Language == AptObject_Fields.CSHARP_LANGUAGE || type.Language == AptObject_Fields.VBNET_LANGUAGE || (type.Language == AptObject_Fields.DELPHI_LANGUAGE && type.DotNetLanguage) || type.Language == AptObject_Fields.MSIL_LANGUAGE)
			{
				AptMethod aptMethod3 = type.findMethod("Equals(object)", false);
				// For .NET languages a method only counts when it overrides, so a "new" Equals is
				// not treated as a definition.
				definesEquals = (aptMethod3 != null && aptMethod3.Public && aptMethod3.Override);
				AptMethod aptMethod4 = type.findMethod("GetHashCode()", false);
				definesHashCode = (aptMethod4 != null && aptMethod4.Public && aptMethod4.Override);
			}
			if (definesEquals && !definesHashCode)
			{
				string key = ((type.Language == AptObject_Fields.JAVA_LANGUAGE) ? "AuditOHCE.1.1" : "AuditOHCE.1.2");
				object[] array = new object[]
				{
					type
				};
				this.message(type, key, array);
				return;
			}
			if (!definesEquals && definesHashCode)
			{
				string key = ((type.Language == AptObject_Fields.JAVA_LANGUAGE) ? "AuditOHCE.2.1" : "AuditOHCE.2.2");
				object[] array = new object[]
				{
					type
				};
				this.message(type, key, array);
			}
		}
	}
}
