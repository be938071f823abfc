/*
 * Reports an if statement whose then-branch is a synchronized statement wrapping an if whose
 * condition equals the outer one by Equals, as in `if (x == null) { synchronized (l) { if (x ==
 * null) ... } }`.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.audit.impl;

    public class DBLCK : AuditRuleImpl
    {
        public DBLCK()
            : base(STATEMENT_GRP)
        {
        }

        private static AptStatement extractStatement(AptStatement body)
        {
            // A block is unwrapped only when it holds exactly one statement; an empty block or one
            // with two statements is returned as is and so never matches.
            if (body is AptCompoundStatement)
            {
                AptStatement[] statements = ((AptCompoundStatement)body).Statements;
                if (statements.Length == 1)
                    return statements[0];
            }
            return body;
        }

        public override void visitIfStatement(AptIfStatement stmt)
        {
            AptExpression condition = stmt.Condition;
            AptStatement thenStatement = extractStatement(stmt.ThenStatement);
            if (thenStatement is AptSynchronizedStatement)
            {
                thenStatement = extractStatement(((AptSynchronizedStatement)thenStatement).Body);
                // The report is attached to the outer condition, not to the inner one.
                if (thenStatement is AptIfStatement && condition.Equals(((AptIfStatement)thenStatement).Condition))
                {
                    message(condition,"AuditDBLCK.1", null);
                }
            }
        }
    }
}
