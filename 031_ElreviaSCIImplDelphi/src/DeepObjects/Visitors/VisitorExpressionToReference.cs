/*
 * Bridges from an expression to its references, routing through VisitorWithCheck so a null
 * expression is skipped. A null element visits all references; otherwise only references to that
 * element are reported. The static helper builds a one-off adapter and runs it once.
 */
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors
{
    class VisitorExpressionToReference
    {
        private SciReferenceVisitor refVis;
        private SciElement refElement;
        public VisitorExpressionToReference(SciReferenceVisitor refVis, SciElement refElement)
        {
            this.refVis = refVis;
            this.refElement = refElement;
        }
        public void OnExpression(SciExpression e)
        {
            if (refElement == null) VisitorWithCheck.VisitReferences(e, refVis);
            else VisitorWithCheck.VisitReferences(e, refVis, refElement);
        }
        public static void VisitReferences(SciExpression e, SciReferenceVisitor v, SciElement refElement)
        {
            VisitorExpressionToReference vis = new VisitorExpressionToReference(v, refElement);
            vis.OnExpression(e);
        }
    }
}
