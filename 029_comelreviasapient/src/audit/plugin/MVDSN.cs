/*
 * Reports a declaration that hides a same-named member of an enclosing class or package.
 * visitDeclaration walks up the declaration's ancestors. At each class it looks up the visible
 * member with that name, at each package the package member, and it skips all other nodes. Every
 * hidden member found is added to one message, created on the first hit.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Looks for situation when a member in an inner or derived class (or block) hides
	/// a member with the same name in an outer class (or block).
	/// </summary>
    public class MVDSN : AuditRuleImpl
    {
        public MVDSN() : base(DECLARATION_GRP)
        {
        }

        public override void visitDeclaration(AptDeclaration decl)
        {
            AptObject node = decl;
            // getKind makes parameters and catch parameters compare as ordinary variables.
            int kind = getKind(decl);
            AptClass th = decl.DeclaringClass;
            string name = decl.Name;

            IAuditMessage msg = null;
            while ((node = node.getParent()) != null)
            {
                // locate declarations
                AptDeclaration[] vars;
                if (node is AptClass)
                {
                    AptClass ac = (AptClass)node;
                    vars = new AptDeclaration[] { ac.findVisibleMember(name) };
                }
                else if (node is AptPackage)
                {
                    AptPackage pk = (AptPackage)node;
                    vars = new AptDeclaration[] { pk.findMember(name) };
                }
                else
                {
                    continue;
                }

                for (int i = 0; i < vars.Length; i++)
                {
                    AptDeclaration dcl = vars[i];
                    if (dcl == null)
                    {
                        continue;
                    }
                    if (dcl is AptClass && dcl.Language == AstConstants.LANGUAGE_CSHARP && ((AptClass)dcl).getTemplateParameters().Length > 0)
                    { // special case: null usage has to be registered in .NET
                        continue;
                    }
                    // Not hiding: a method named like the class it belongs to, or a same-kind
                    // match that is a variable or lies in the same class, such as decl found in
                    // its own class.
                    if ((dcl == th && decl.Kind == AstConstants.KIND_METHOD) ||
                        (getKind(dcl) == kind && (kind == AstConstants.KIND_VARIABLE || th == dcl.DeclaringClass)))
                    { // not a hiding declaration
                        continue;
                    }
                    // we've found the hiding declaration
                    if (msg == null)
                    {
                        msg = message(decl, "AuditMVDSN.1");
                    }
                    message(msg, dcl, "AuditMVDSN.2", dcl);
                }
            }
        }

        private static int getKind(AptDeclaration decl)
        {
            int kind = decl.Kind;
            if (kind == AstConstants.KIND_VARIABLE_PARAMETER || kind == AstConstants.KIND_CATCH_PARAMETER)
            {
                return AstConstants.KIND_VARIABLE;
            }
            return kind;
        }
    }
}
