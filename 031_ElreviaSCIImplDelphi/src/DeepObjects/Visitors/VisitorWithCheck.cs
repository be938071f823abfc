/*
 * Entry points for visiting statements, expressions, parameters, code blocks and expression lists
 * that accept null: each returns at once on a null target and otherwise delegates to the target's
 * own visit method. The Accept overloads call the visitor on the root first and then let the root
 * walk its children, giving a pre-order traversal. The expression-list overloads also skip a null
 * visitor, a null Expressions collection and null items.
 */
using System.Collections;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors
{
    class VisitorWithCheck
    {
        public static void Accept(SciStatement s, SciStatementVisitor v)
        {
            if (s == null) return;
            // The root is reported here first, and the object's own Accept is relied on to report
            // what lies below it.
            v(s);
            s.Accept(v);
        }
        public static void VisitReferences(SciParameter p, SciReferenceVisitor v)
        {
            if (p == null) return;
            p.VisitReferences(v);
        }
        public static void VisitReferences(SciStatement s, SciReferenceVisitor v)
        {
            if (s == null) return;
            s.VisitReferences(v);
        }
        public static void VisitReferences(SciStatement s, SciReferenceVisitor v, SciElement refElement)
        {
            if (s == null) return;
            s.VisitReferences(v, refElement);
        }
        public static void VisitReferences(SciExpression s, SciReferenceVisitor v)
        {
            if (s == null) return;
            s.VisitReferences(v);
        }
        public static void VisitReferences(SciExpressionList l, SciReferenceVisitor v)
        {
            if (l == null) return;
            if (v == null) return;
            IEnumerable col = l.Expressions;
            if (col == null) return;
            // Items are visited in list order; a null item is skipped without stopping the loop.
            foreach (SciExpression i in col)
            {
                if (i != null) i.VisitReferences(v);
            }
        }
        public static void VisitReferences(SciExpression s, SciReferenceVisitor v, SciElement refElement)
        {
            if (s == null) return;
            s.VisitReferences(v, refElement);
        }
        public static void VisitReferences(SciCodeBlock c, SciReferenceVisitor v)
        {
            if (c == null) return;
            c.VisitReferences(v);
        }
        public static void VisitExpressions(SciStatement s, SciExpressionVisitor v)
        {
            if (s == null) return;
            s.VisitExpressions(v);
        }
        public static void VisitExpressions(SciCodeBlock c, SciExpressionVisitor v)
        {
            if (c == null) return;
            c.VisitExpressions(v);
        }
        public static void VisitExpressions(SciStatement s, SciExpressionVisitor v, int expressionKind)
        {
            if (s == null) return;
            s.VisitExpressions(v, expressionKind);
        }
        public static void VisitExpressions(SciExpressionList l, SciExpressionVisitor v)
        {
            if (l == null) return;
            if (v == null) return;
            IEnumerable col = l.Expressions;
            if (col == null) return;
            // Each item goes through Accept, so every non-null list item and its subtree reach the
            // visitor in list order.
            foreach (SciExpression i in col) Accept(i, v);
        }
        public static void Accept(SciExpression s, SciExpressionVisitor v)
        {
            if (s == null) return;
            v(s);
            s.Accept(v);
        }
        public static void Accept(SciExpression s, SciExpressionVisitor v, int expressionKind)
        {
            if (s == null) return;
            // The root is tested against the kind here, then the filter is passed down so only
            // matching descendants are reported.
            if(VisitorExpressionFilter.KindEquals(s, expressionKind)) v(s);
            VisitorExpressionFilter.Accept(s, v, expressionKind);
        }
    }
}
