/*
 * Represents a block as one statement node holding its statements in source order. Visiting
 * dispatches to the visitor's compound-statement handler, and visiting the children passes the
 * whole array to the visitor in a single call.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeCompoundStatement interface.
    */
    public class AptCompoundStatementImpl : AptStatementImpl, AptCompoundStatement
    {
        private AptStatement[] statements;

        // block statements in order from first to last
        public AptStatement[] Statements
        {
            get
            {
                return statements;
            }

        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitCompoundStatement(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            visitor.visitStatements(statements);
        }

        public AptCompoundStatementImpl(object ast, AptStatement[] statements)
            : base(17, ast)
        {
            // The array is stored as given, so later changes to the caller's array show through
            // this node.
            this.statements = statements;
        }
    }

}
