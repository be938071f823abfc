/*
 * Reports an interface declared with an explicit abstract modifier and, when a message is
 * produced, attaches an autofix that changes the type's modifiers.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{
	public class OIM : AuditRuleImpl
	{
		public OIM() : base(DECLARATION_GRP)
		{
		}

		public override void visitClass(AptClass type)
		{
			// Only the modifiers written in the declaration are tested, not computed ones.
			if (!type.Interface || (type.DeclaredModifiers & AptModifier_Fields.ABSTRACT) == 0)
			{
				return;
			}
			object[] args = new object[]
			{
				"abstract"
			};
			IAuditMessage auditMessage = this.message(type, "AuditOIM.1", args);
			if (auditMessage != null)
			{
				RefactoringAutofixFactory.changeModifiers(auditMessage, this.getAutoFixName(auditMessage), type, 1024, 0);
			}
		}
	}
}
