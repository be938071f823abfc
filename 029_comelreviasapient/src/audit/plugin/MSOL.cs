using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
    /// Finds statements on one line
    /// </summary>
    public class MSOL : AuditRuleImpl
    {
        /// <summary>
        /// Start line of the last real statement in the current method; -1 means none yet.
        /// </summary>
        private int prevStmtLine;

        public MSOL() : base(STATEMENT_GRP | DECLARATION_GRP)
        {
        }

        public override void visitMethod(AptMethod method)
        {
            // Reset per method, so statements in different methods never compare against each
            // other.
            prevStmtLine = -1;
        }

        public override void visitStatement(AptStatement stmt)
        {
            int currStmtLine = stmt.Position.StartLine;
            if (check(stmt))
            {
                if (prevStmtLine == currStmtLine)
                {
                    message(stmt, "AuditMSOL.1");
                }
            }

            // label statement may appear on the same line as other task statements
            if (stmt.Kind != AstConstants.KIND_LABEL_STATEMENT && !stmt.isPseudo())
            {
                // record the start line of this statement
                prevStmtLine = currStmtLine;
            }
        }

        /// <summary>
        /// The body of a loop or using statement, and a branch of an if, is allowed to share a line
        /// with its header, so those bodies are exempt.
        /// </summary>
        private static bool check(AptStatement stmt)
        {
            if (stmt.Kind == AstConstants.KIND_LABEL_STATEMENT || stmt.Kind == AstConstants.KIND_EMPTY_STATEMENT || stmt.isPseudo())
            {
                return false; // skip label and empty statements
            }
            // No child of a loop (its header parts, its body) or branch of an if is checked.
            if (stmt.getParent() is AptLoopStatement || stmt.getParent() is AptIfStatement)
            {
                return false;
            }
            if (stmt.getParent().Kind == AstConstants.KIND_USING_STATEMENT)
            {
                return stmt == ((AptUsingStatement)stmt.getParent()).Body;
            }
            return true;
        }
    }
}
