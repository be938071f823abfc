/*
 * Reports declarations that introduce several names at once: a local declaration statement with
 * more than one declarator, or a field not declared alone.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Finds declarations of one statement
	/// </summary>
    public class MVDOS : AuditRuleImpl
    {
        public MVDOS() : base(STATEMENT_GRP | DECLARATION_GRP)
        {
        }

        public override void visitStatement(AptStatement stmt)
        {
            if (stmt.Kind == AstConstants.KIND_DECLARATION_STATEMENT)
            {
                AptObject parent = stmt.getParent();
                // Declarations directly under a loop, such as a for header, are skipped.
                if (parent != null && parent.Kind == AstConstants.KIND_LOOP_STATEMENT)
                {
                    return; // skip for-statement control header
                }
                AptDeclaration[] dcl = ((AptDeclarationStatement)stmt).Declarations;
                if (dcl != null && dcl.Length > 1)
                {
                    message(stmt, "AuditMVDOS.1", dcl[0].Name);
                }
            }
        }

        public override void visitClass(AptClass cls)
        {
            // Each field whose SingleDeclaration is false gets its own message, named by that
            // field.
            AptVariable[] fields = cls.AllFields;
            for (int i = 0; i < fields.Length; i++)
            {
                AptVariable @var = fields[i];
                if (!@var.SingleDeclaration)
                {
                    message(@var, "AuditMVDOS.1", @var.Name);
                }
            }
        }
    }
}
