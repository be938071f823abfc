/*
 * Filters for visitor delegates. Statements and expressions are passed on only when their kind
 * equals the given integer code, and references only when they point to a given element. The
 * static Accept helpers hand a filtering visitor to the object's own Accept, so the filter applies
 * to every node that traversal reports. KindEquals lets callers test the root separately.
 */
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors
{
    class VisitorStatementFilter
    {
        private SciStatementVisitor v;
        private SciStatementKind statementKind;
        public VisitorStatementFilter(SciStatementVisitor v, int statementKind)
        {
            this.v = v;
            // The integer is cast to the enum without a range check, and a value that names no
            // kind is still compared as is.
            this.statementKind = (SciStatementKind)statementKind;
        }
        public void OnStatement(SciStatement s)
        {
            if (s.Kind == statementKind) v(s);
        }
        public static void Accept(SciStatement s, SciStatementVisitor v, int statementKind)
        {
            s.Accept(new SciStatementVisitor(new VisitorStatementFilter(v, statementKind).OnStatement));
        }
        public static bool KindEquals(SciStatement s, int statementKind)
        {
            return (int)s.Kind == statementKind;
        }
    }
    class VisitorExpressionFilter
    {
        private SciExpressionVisitor v;
        private SciExpressionKind expressionKind;
        public VisitorExpressionFilter(SciExpressionVisitor v, int expressionKind)
        {
            this.v = v;
            this.expressionKind = (SciExpressionKind)expressionKind;
        }
        public void OnExpression(SciExpression e)
        {
            if (e.Kind == expressionKind) v(e);
        }
        public static void Accept(SciExpression e, SciExpressionVisitor v, int expressionKind)
        {
            // With the shown expression Accept, only the operands and their subtrees are tested.
            // The root expression is left to the caller, as VisitorWithCheck.Accept does.
            e.Accept(new SciExpressionVisitor(new VisitorExpressionFilter(v, expressionKind).OnExpression));
        }
        public static bool KindEquals(SciExpression e, int expressionKind)
        {
            return (int)e.Kind == expressionKind;
        }
    }
    class VisitorReferenceFilter
    {
        private SciReferenceVisitor v;
        private SciElement referencedElement;
        public VisitorReferenceFilter(SciReferenceVisitor v, SciElement referencedElement) 
        {
            this.v = v;
            this.referencedElement = referencedElement;
        }
        public void OnReference(SciReference r)
        {
            // Null references and references with no resolved element are dropped. The rest are
            // compared with Equals, so the element type's own equality decides a match.
            if (r == null) return;
            SciElement e = r.ReferencedElement;
            if (e == null) return;
            if (e.Equals(referencedElement)) v(r);
        }
    }
}
