using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary>Checks if the initial value of a variable is relevant.</summary>
	public class EIAV : AuditRuleImpl
	{
		/// <summary>Constructor.</summary>
		public EIAV() : base(AuditRuleConstraint.DECLARATION_SCOPE)
		{
		}
		
		/// <summary>Each variable is consider to issue a message if it has not an initial value</summary>
		public override void  visitVariable(AptVariable var)
		{
			if (var.LocalVariable)
			{
				System.Object parent = var.getParent();
				
				// Catch parameters and foreach variables get their value from the statement, so a
				// missing initializer is allowed.
				if (!(parent is AptCatchClause))
				{
					// this is catch clause
					// it is no error that initializer is missing
					if (!(parent is AptForeachStatement))
					{
						if (var.InitValue == null)
						{
							message(var, "AuditEIAV.1");
						}
					}
				}
            }
        }
    }
}
