/*
 * Reports a switch whose selector refers to a declaration whose parent is the switch's declaring
 * class.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class SSU:AuditRuleImpl
	{
		public SSU():base(STATEMENT_GRP)
		{
		}
		
		public override void  visitSwitchStatement(AptSwitchStatement stmt)
		{
			AptExpression selector = stmt.Selector;
			// An indirect access is unwrapped to its reference before the declaration is looked
			// up.
			if (selector.Kind == AptObject_Fields.INDIRECT_EXPRESSION)
			{
				selector = ((AptAccessExpression) selector).Reference;
			}
			AptDeclaration selectorDecl = selector.ReferencedDeclaration;
			if (selectorDecl != null && selectorDecl.getParent() == stmt.DeclaringClass)
			{
				message(stmt, "AuditSSU.1");
			}
		}
	}
}
