/*
 * Reports object fields that are read but never set and have no initializer, naming the field in
 * AuditFNI.1. Enum-typed fields, fields of C++ template classes and value-typed fields are exempt.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{
	public class FNI : AuditRuleImpl
	{
		public FNI() : base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		/// <summary>
		/// The language codes are compared as numbers: 2 and 4 accept struct types, 32 accepts
		/// class or struct types that are not pointers, and any other code, or a missing type,
		/// gives false.
		/// </summary>
		private bool isValue(AptVariable var)
		{
			AptType type = var.getType();
			if (type != null)
			{
				int language = var.Language;
				if (language != 2)
				{
					if (language != 4)
					{
						if (language == 32)
						{
							return (type.Class || type.Struct) && !type.Pointer;
						}
					}
					else
					{
						return type.Struct;
					}
				}
				else
				{
					return type.Struct;
				}
			}
			return false;
		}
		public override void analyzeVariable(AptVariable var)
		{
			if (var.Kind == AptObject_Fields.FIELD_DECLARATION)
			{
				if (var.getType().Enum)
				{
					return;
				}
				AptClass declaringClass = var.DeclaringClass;
				// Fields declared in a C++ class that has template parameters are skipped
				// entirely.
				if (declaringClass != null && declaringClass.Language == AptObject_Fields.CPP_LANGUAGE && declaringClass.getTemplateParameters().Length > 0)
				{
					return;
				}
			}
			// All of these must hold together: full info is available, the variable is an object
			// field, its value is read, there is no initializer, no value is ever set, and its
			// type is not a value type.
			if (Util.hasFullInfo(var) && var.ObjectField && var.ValueUsed && var.getInitializer() == null && !var.ValueSet && !this.isValue(var))
			{
				base.message(var, "AuditFNI.1", new object[]
				{
					var
				});
			}
		}
	}
}
