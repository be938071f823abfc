/*
 * Reports a class that has java.lang.Cloneable among its ancestors but has no clone() method found
 * by findMethod; the ancestor scan stops at the first match.
 */
using System;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class DCFC:AuditRuleImpl
	{
		
		public DCFC():base(DECLARATION_GRP)
		{
		}
		
		public override void  visitClass(AptClass decl)
		{
			AptClass[] ancs = decl.getAncestors();
			for (int i = 0; i < ancs.GetLength(0); i++)
			{
				if ("java.lang.Cloneable".Equals(ancs[i].QualifiedName))
				{
					if (decl.findMethod("clone()", false) == null)
						message(decl, "AuditDCFC.1", new System.Object[]{decl});
					return ;
				}
			}
		}
	}
}
