/*
 * Reports classes that look useless or have inconsistent access. These are public classes with no
 * public or protected member, top-level classes whose constructors are all private yet expose no
 * non-private static member, and non-public classes with public constructors. Abstract classes and
 * C# enums are skipped. Each of the three tests has its own parameter, and all are on by default.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{
	public class RCD : AuditRuleImpl
	{
		private const int ENUM = 315;
		private const int CSHARP = 16;

		private bool checkPublic;
		private bool checkNonInstantiable;
		private bool checkNonPublic;
		
		public RCD():base(DECLARATION_GRP){}

		public override void  visitClass(AptClass type)
		{
			if (type.Abstract)
			{
				return ;
			}
			if (type.Kind == ENUM && type.Language == CSHARP)
				return;
			if (type.Public && checkPublic)
			{
				if (!hasUsefulMembers(type))
				{
					message(type, "AuditRCD.1", type);
				}
			}
			
			if (isNonInstantiable(type) && checkNonInstantiable)
			{
				if (!hasNonPrivateStaticMembers(type))
				{
					message(type, "AuditRCD.2", type);
				}
			}
			
			if (checkNonPublic)
			{
				if (!type.Public)
				{
					// Each public constructor of a non-public class is reported separately.
					AptMethod[] methods = type.Constructors;
					for (int i = 0; i < methods.Length; i++)
					{
						if (methods[i].Public)
						{
							message(methods[i], "AuditRCD.3", type);
						}
					}
				}
			}
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			checkPublic = registry.getBooleanValue("check-public", true);
			checkNonInstantiable = registry.getBooleanValue("check-non-instantiable", true);
			checkNonPublic = registry.getBooleanValue("check-non-public", true);
		}

		private static bool hasUsefulMembers(AptClass type)
		{
			AptDeclaration[] decls = type.AllMembers;
			for (int i = 0; i < decls.Length; i++)
			{
				if (decls[i].Protected || decls[i].Public)
				{
					// Members declared in the root object class do not count, so a class whose
					// only such members come from Object is reported.
					if (decls[i].DeclaringClass != null && decls[i].DeclaringClass.Object)
					{
						// Member in this class declared in java.lang.Object
						continue ;
					}
					return true;
				}
			}
			return false;
		}
		
		private static bool isNonInstantiable(AptClass type)
		{
			// Only top-level classes qualify. A class with no declared constructors returns false,
			// as does one with any non-private constructor.
			if (type.DeclaringClass == null)
			{
				AptMethod[] methods = type.Constructors;
				if (methods.Length == 0)
				{
					return false;
				}
				for (int i = 0; i < methods.Length; i++)
				{
					if (!methods[i].Private)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		
		private static bool hasNonPrivateStaticMembers(AptClass type)
		{
			// Uses getMembers, unlike hasUsefulMembers, which reads AllMembers.
			AptDeclaration[] decls = type.getMembers();
			for (int i = 0; i < decls.Length; i++)
			{
				if (decls[i].Static && !decls[i].Private)
				{
					return true;
				}
			}
			return false;
		}
	}
}
