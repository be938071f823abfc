/*
 * Base for rules that apply to classes deriving from certain required classes. A subclass supplies
 * RequiredClasses, which is read once on the first visitClass and kept in requiredClasses. It also
 * supplies checkProviderClass, which is called for every required class the visited class inherits
 * from. The visited class itself is never matched against a required class; only its ancestors
 * are. The remaining helpers test declared exceptions, constructors and method names for
 * subclasses.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public abstract class RequiresFinder : AuditRuleImpl
	{
		protected internal AptClass[] requiredClasses;

		protected internal abstract AptClass[] RequiredClasses{get;}
		
		protected internal RequiresFinder():base(DECLARATION_GRP){}

		protected internal abstract void  checkProviderClass(AptClass type, AptClass requiredClass);
		
		public override void  visitClass(AptClass decl)
		{
			if (requiredClasses == null)
			{
				requiredClasses = RequiredClasses;
			}
			for (int i = 0; i < requiredClasses.Length; i++)
			{
				if (checkRequiredClass(decl, requiredClasses[i], false))
				{
					checkProviderClass(decl, requiredClasses[i]);
				}
			}
		}
		
		protected internal bool checkRequiredClass(AptClass decl, AptClass requiredClass)
		{
			return checkRequiredClass(decl, requiredClass, true);
		}
		/// <summary>
		/// With checkSelfClass false only ancestors can match. The recursion always passes true, so
		/// an ancestor that equals requiredClass, or derives from it, matches. Example: with C
		/// deriving from B and B from A, visiting C matches A, but visiting A itself does not.
		/// </summary>
		protected internal bool checkRequiredClass(AptClass decl, AptClass requiredClass, bool checkSelfClass)
		{
			if (decl == null || requiredClass == null)
			{
				return false;
			}
			if (checkSelfClass && requiredClass.Equals(decl))
			{
				return true;
			}
			AptClass[] supers = decl.getAncestors();
			for (int i = 0; i < supers.Length; i++)
			{
				if (checkRequiredClass(supers[i], requiredClass))
				{
					return true;
				}
			}
			return false;
		}
		
		protected internal bool checkThrowsException(AptMethod method, AptClass exceptionClass)
		{
			// True when any declared exception is exceptionClass or derives from it.
			AptClass[] exceptions = method.Exceptions;
			for (int i = 0; i < exceptions.Length; i++)
			{
				if (checkRequiredClass(exceptions[i], exceptionClass))
				{
					return true;
				}
			}
			return false;
		}
		
		protected internal bool checkConstructor(AptClass decl)
		{
			// Looks for a public constructor with no parameters; a class that declares no
			// constructors gives false.
			AptMethod[] methods = decl.Constructors;
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].Public && methods[i].getParameters().Length == 0)
				{
					return true;
				}
			}
			return false;
		}
		
		protected internal bool isFinalizeMethod(AptMethod method)
		{
			return method.getParameters().Length == 0 && "finalize".Equals(method.Name);
		}
		
		/// <summary>
		/// matchMethod tests a name prefix, while equalsMethod tests the exact name.
		/// </summary>
		protected internal bool matchMethod(AptMethod method, System.String methodName)
		{
			return method.Name.StartsWith(methodName);
		}
		
		protected internal bool equalsMethod(AptMethod method, System.String methodName)
		{
			return method.Name.Equals(methodName);
		}
	}
}
