using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeConditionalExpression interface.
    */
    public class AptConditionalExpressionImpl : AptExpressionImpl, AptConditionalExpression
    {
        private AptExpression testExpr;
        private AptExpression trueExpr;
        private AptExpression falseExpr;

        // answers the test expression of the conditional operator - <code>E</code> in <code>E ? E : E</code> 
        public AptExpression TestExpression
        {
            get
            {
                return testExpr;
            }

        }

        // answers the expression to be executed only if the <code>test expression</code> returns true - <code>E</code> in <code>E ? E : E</code> 
        public AptExpression TrueExpression
        {
            get
            {
                return trueExpr;
            }

        }

        // answers the expression to be executed only if the <code>test expression</code> returns false - <code>E</code> in <code>E ? E : E</code> 
        public AptExpression FalseExpression
        {
            get
            {
                return falseExpr;
            }

        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitConditionalExpression(this);
        }

        /// <summary>
        /// The children are visited in source order: test, then true branch, then false branch.
        /// </summary>
        public override void visitChildren(AptVisitor visitor)
        {
            visitor.visitExpression(testExpr);
            visitor.visitExpression(trueExpr);
            visitor.visitExpression(falseExpr);
        }

        /// <summary>
        /// Kind 136. The type is the result type supplied by the caller.
        /// </summary>
        public AptConditionalExpressionImpl(object ast, AptType type, AptExpression testExpr, AptExpression trueExpr, AptExpression falseExpr)
            : base(136, ast, type)
        {
            this.testExpr = testExpr;
            this.trueExpr = trueExpr;
            this.falseExpr = falseExpr;
        }
    }

}
