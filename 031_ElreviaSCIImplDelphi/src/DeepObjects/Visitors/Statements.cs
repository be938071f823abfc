/*
 * Adapters that let a statement walk drive expression or reference visits. Each OnStatement
 * forwards the statement to its own VisitExpressions or VisitReferences, and uses the filtered
 * overload only when a kind or element was supplied.
 */
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors
{
    class VisitorStatementToExpression
    {
        private SciExpressionVisitor exprVis;
        /// <summary>
        /// -1 means no kind filter; any other value goes to the kind-filtered overload.
        /// </summary>
        private int expressionKind = -1;
        public VisitorStatementToExpression(SciExpressionVisitor exprVis, int expressionKind)
        {
            this.exprVis = exprVis;
            this.expressionKind = expressionKind;
        }
        public void OnStatement(SciStatement s)
        {
            if (-1 == expressionKind) s.VisitExpressions(exprVis);
            else s.VisitExpressions(exprVis, expressionKind);
        }
    }
    class VisitorStatementToReference
    {
        private SciReferenceVisitor refVis;
        private SciElement refElement;
        public VisitorStatementToReference(SciReferenceVisitor refVis)
        {
            this.refVis = refVis;
        }
        public VisitorStatementToReference(SciReferenceVisitor refVis, SciElement refElement)
            : this(refVis)
        {
            this.refElement = refElement;
        }
        public void OnStatement(SciStatement s)
        {
            // Without an element every reference is visited; with one, the statement's filtered
            // overload is used.
            if (refElement == null) s.VisitReferences(refVis);
            else s.VisitReferences(refVis, refElement);
        }
    }
}
