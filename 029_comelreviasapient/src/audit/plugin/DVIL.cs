using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary>Checks if variables are used before its declaration.</summary>
	public class DVIL : AuditRuleImpl
	{
		/// <summary>Constructor.</summary>
		public DVIL() : base(AuditRuleConstraint.DECLARATION_SCOPE)
		{
		}
		
		/// <summary>Walks back from the variable to the method, checking if
		/// variable appears inside a type, method or constructor.</summary>
		public override void  visitVariable(AptVariable var)
		{
			// Variables declared in a for initializer are exempt.
			if (Util.isForInit(var))
				return ;
			// Climbs only up to the enclosing method; any node of kinds 10, 3, 24 or 28 on the way
			// triggers one message.
			for (AptObject a = var.getParent(); a != null && !(a is AptMethod); a = a.getParent())
			{
				int id = a.Kind;
				if (id == 10 || id == 3 || id == 24 || id == 28)
				{
					message(var, "AuditDVIL.1", new object[]{var});
					return ;
				}
			}
		}
	}
}
