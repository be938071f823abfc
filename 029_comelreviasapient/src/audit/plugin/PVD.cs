/*
 * Requires a virtual destructor in the topmost class or struct of a hierarchy that declares
 * virtual methods.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class PVD : AuditRuleImpl
	{
		public PVD():base(DECLARATION_GRP){}

		private static bool isClassVirtual(AptClass type)
		{
			if (!(type.Class || type.Struct))
			{
				return false;
			}
			AptMethod[] methods = type.Methods;
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].Virtual)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Recurses through every superclass, so a virtual method anywhere above makes the result
		/// true.
		/// </summary>
		private bool isSuperClassVirtual(AptClass type)
		{
			AptClass[] supers = type.getSuperClass();
			for (int i = 0; i < supers.Length; i++)
			{
				if (isClassVirtual(supers[i]) || isSuperClassVirtual(supers[i]))
				{
					return true;
				}
			}
			return false;
		}

		public override void  visitClass(AptClass type)
		{
			// Only classes that are virtual themselves and have no virtual ancestor are checked,
			// so a hierarchy is reported at its top.
			if (!isClassVirtual(type) || isSuperClassVirtual(type))
			{
				return ;
			}
			
			AptMethod destructor = type.Destructor;
			// A missing destructor reports the class; a non-virtual one reports the destructor.
			if (destructor == null)
			{
				message(type, "AuditPVD.1", type);
			}
			else if (!destructor.Virtual)
			{
				message(destructor, "AuditPVD.2", destructor);
			}
		}
	}
}
