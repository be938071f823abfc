/*
 * Reports non-public, non-protected methods and fields that nothing references, with an autofix
 * that removes them. Each visited access expression marks its referenced declaration by attaching
 * the shared usedFlag as audit data. For a method the mark also goes to every method in its
 * overriders closure, and for a template reference to the referenced template too. analyzeMethod
 * and analyzeVariable then report any candidate not marked by that time. Parameters choose whether
 * methods and fields are checked and whether internal members are skipped.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Looks for classes/methods/fields that are not used
	/// </summary>
    public class MNU : AuditRuleImpl
    {
        /// <summary>
        /// Carries no data; only its presence matters, so one shared instance serves every marked
        /// declaration.
        /// </summary>
        private class Used : AptAuditData
        {
        }

        private static readonly Used usedFlag = new Used();

        private bool checkMethods;
        private bool checkFields;
        private bool privateOnly;

        public MNU() : base(6)
        {
        }

        public override void setParameters(IParameterRegistry registry)
        {
            // Defaults: methods checked, fields not, internal members included.
            checkMethods = registry.getBooleanValue("methods", true);
            checkFields = registry.getBooleanValue("fields", false);
            privateOnly = registry.getBooleanValue("private-only", false);
        }

        public override void visitAccessExpression(AptAccessExpression expr)
        {
            // skip this expression if it references a field being initialized
            if (isVariableInitialization(expr))
            {
                return;
            }
            AptDeclaration decl = expr.ReferencedDeclaration;
            if (decl == null)
            {
                return;
            }
            UsedDeclaration = decl;
            if (decl is AptTemplate)
            {
                AptTemplate template = ((AptTemplate)decl).getReferencedTemplate();
                if (template != null)
                {
                    UsedDeclaration = template;
                }
            }
        }

        /// <summary>
        /// True when the access is a direct child of the referenced variable's initializer; such an
        /// access does not mark the variable used.
        /// </summary>
        private static bool isVariableInitialization(AptAccessExpression acc)
        {
            AptVariable var = acc.ReferencedVariable;
            return var != null && acc.getParent() == var.getInitializer();
        }

        /// <summary>
        /// Marking an overridden method also marks its overriders, so calling a base method keeps
        /// them from being reported. Declarations already carrying a Used object are left as they
        /// are.
        /// </summary>
        private static AptDeclaration UsedDeclaration
        {
            set
            {
                Used used = (Used)value.getAuditData(typeof(Used));
                if (used == null)
                {
                    value.setAuditData(usedFlag);
                }
                if (value is AptMethod)
                {
                    AptMethod[] omethods = ((AptMethod)value).OverridersClosure;
                    for (int i = 0; i < omethods.Length; i++)
                    {
                        AptMethod m = omethods[i];
                        used = (Used)m.getAuditData(typeof(Used));
                        if (used == null)
                        {
                            m.setAuditData(usedFlag);
                        }
                    }
                }
            }
        }

        public override void analyzeMethod(AptMethod method)
        {
            // Constructors, destructors, initializers, delegates, main and read/write methods and
            // methods with the deactivate modifier bit are never reported. Internal methods are
            // skipped when private-only is set.
            if (!checkMethods || method.Destructor || method.Constructor || method.isInitializer() || method.Public || method.Protected ||
                (method.Internal && privateOnly) || Util.isReadWriteMethod(method) || Util.isMainMethod(method) || method.Delegate || (method.Modifiers & AstConstants.MF_OBC_AUDIT_DEACTIVATE) != 0)
            { // variety of exceptions
                return;
            }
            AptClass owner = method.DeclaringClass;
            if (owner != null && owner.Language == AstConstants.LANGUAGE_CSHARP && (method.getTemplateParameters().Length > 0 || owner.getTemplateParameters().Length > 0))
            { // special case: null usage has to be registered in .NET
                return;
            }
            if (method.getAuditData(typeof(Used)) != null)
            {
                return;
            }
            // Private methods get key AuditMNU.4 and other candidates AuditMNU.1.
            IAuditMessage msg = message(method, method.Private ? "AuditMNU.4" : "AuditMNU.1", method);
            if (msg != null)
            {
                RefactoringAutofixFactory.remove(msg, getAutoFixName(msg, 1), method);
            }
        }

        public override void analyzeVariable(AptVariable field)
        {
            // Only object fields are checked, with the same visibility rules as methods.
            if (!checkFields || field.Public || field.Protected || (field.Internal && privateOnly) || !field.ObjectField)
            {
                return;
            }
            AptClass owner = field.DeclaringClass;
            if (owner != null && owner.Language == AstConstants.LANGUAGE_CSHARP && owner.getTemplateParameters().Length > 0)
            { // special case: null usage has to be registered in .NET
                return;
            }
            // Fields named serialVersionUID or serialPersistentFields are never reported.
            string name = field.Name;
            if (field.getAuditData(typeof(Used)) != null || name.Equals("serialVersionUID") || name.Equals("serialPersistentFields"))
            { // serialization or used
                return;
            }
            IAuditMessage msg = message(field, field.Private ? "AuditMNU.2" : "AuditMNU.3", field);
            // A field in a comma-separated declaration still gets the message; only the removal
            // autofix is withheld.
            if (!field.SingleDeclaration)
            { // do nothing for multiple (comma-separated) declarations
                return;
            }
            if (msg != null)
            {
                RefactoringAutofixFactory.remove(msg, getAutoFixName(msg, 2), field);
            }
        }
    }
}
