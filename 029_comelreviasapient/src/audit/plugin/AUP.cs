/*
 * Reports classes that inherit from, and variables typed as, any class whose qualified name starts
 * with java.awt.peer.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AUP:AuditRuleImpl
	{
		public AUP():base(CHECKER_EXPERIMENTAL)
		{
		}
		
		public override void  visitClass(AptClass cls)
		{
			AptClass[] ancestors = cls.getAncestors();
			for (int i = 0; i < ancestors.Length; i++)
			{
				if (fromJavaAwtPeer(ancestors[i]))
				{
					message(cls, "AuditAUP.1", new System.Object[]{cls});
					// Returning after the first match gives at most one report per class.
					return ;
				}
			}
		}
		
		public override void  visitVariable(AptVariable var)
		{
			// Variables whose type refers to no class are skipped.
			AptClass varClass = var.getType().ReferencedClass;
			if (varClass != null && fromJavaAwtPeer(varClass))
			{
				message(var, "AuditAUP.1", new System.Object[]{var});
			}
		}
		
		private static bool fromJavaAwtPeer(AptClass type)
		{
			return type.QualifiedName.StartsWith("java.awt.peer");
		}
	}
}
