/*
 * A statement node wrapping one expression whose value is discarded. Visiting its children visits
 * just that expression. Equality accepts any AptExpressionStatement, not only this class, and
 * compares the kind and the expression.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    // Expression statement could also be a 'wrong' statement, like '5 + 4;'
    /*!
    * \brief Implementation of the AptParseTreeExpressionStatement interface.
    */
    public class AptExpressionStatementImpl : AptStatementImpl, AptExpressionStatement
    {
        private AptExpression expr;

        // expression on a statement level
        // result of the expression is ignored
        public AptExpression Expression
        {
            get
            {
                return expr;
            }

        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitExpressionStatement(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            visitor.visitExpression(expr);
        }

        public AptExpressionStatementImpl(object ast, AptExpression expr)
            : base(19, ast)
        {
            this.expr = expr;
        }

        public override bool Equals(object o)
        {
            if (o is AptExpressionStatement)
            {
                AptExpressionStatement aptExpressionStatement = (AptExpressionStatement)o;
                // Treats two null expressions as equal. Otherwise the other statement's expression
                // must equal this one, read through the interface property so that other
                // implementations can match.
                return kind == aptExpressionStatement.Kind && (expr == null && aptExpressionStatement.Expression == null || expr != null && expr.Equals(aptExpressionStatement.Expression));
            }
            else
                return false;
        }
    }

}
