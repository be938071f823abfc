/*
 * Reports a class that defines a public equality method without the matching public hash method,
 * or the reverse. Java classes are searched for equals(java.lang.Object) and hashCode(). C#,
 * VB.NET, .NET Delphi and MSIL classes must also declare both as overrides. Other languages never
 * report. Message keys end in .1 for Java and .2 otherwise.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{
	public class OHCE : AuditRuleImpl
	{
		public OHCE() : base(DECLARATION_GRP)
		{
		}

		public override void visitClass(AptClass type)
		{
			bool definesEquals = false;
			bool definesHashCode = false;
			if (type.Language == AptObject_Fields.JAVA_LANGUAGE)
			{
				AptMethod equalsMethod = type.findMethod("equals(java.lang.Object)", false);
				definesEquals = (equalsMethod != null && equalsMethod.Public);
				AptMethod hashCodeMethod = type.findMethod("hashCode()", false);
				definesHashCode = (hashCodeMethod != null && hashCodeMethod.Public);
			}
			else if (type.Language == AptObject_Fields.CSHARP_LANGUAGE || type.Language == AptObject_Fields.VBNET_LANGUAGE || (type.Language == AptObject_Fields.DELPHI_LANGUAGE && type.DotNetLanguage) || type.Language == AptObject_Fields.MSIL_LANGUAGE)
			{
				AptMethod equalsMethod = type.findMethod("Equals(object)", false);
				definesEquals = (equalsMethod != null && equalsMethod.Public && equalsMethod.Override);
				AptMethod hashCodeMethod = type.findMethod("GetHashCode()", false);
				definesHashCode = (hashCodeMethod != null && hashCodeMethod.Public && hashCodeMethod.Override);
			}
			// At most one message per class: the equals-only case returns before the hash-only
			// case is tested.
			if (definesEquals && !definesHashCode)
			{
				string key = ((type.Language == AptObject_Fields.JAVA_LANGUAGE) ? "AuditOHCE.1.1" : "AuditOHCE.1.2");
				object[] args = new object[]
				{
					type
				};
				this.message(type, key, args);
				return;
			}
			if (!definesEquals && definesHashCode)
			{
				string key = ((type.Language == AptObject_Fields.JAVA_LANGUAGE) ? "AuditOHCE.2.1" : "AuditOHCE.2.2");
				object[] args = new object[]
				{
					type
				};
				this.message(type, key, args);
			}
		}
	}
}
