/*
 * One lock in the monitor graph, holding its outgoing edges and a next link in the analyzer's
 * vertex list; pred, backEdge, breadthFirst and marker are scratch state for the cycle search.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;

    public class GraphVertex
    {
        public void addEdge(GraphVertex vertex, AptPosition expr, CallContext cc)
        {
            for (GraphEdge edge = edges; edge != null; edge = edge.next)
            {
                // A duplicate has the same target and the same position object; with all loops
                // reported, the same edge reached through a different call is kept as a separate
                // edge.
                if (edge.vertex == vertex && edge.expr == expr
                && (!LockAnalyzer.reportAllLoops || edge.callCtx.inv == cc.inv))
                    return;
            }
            edges = new GraphEdge(vertex, expr, edges, cc);
        }

        public GraphVertex() {}

        internal GraphEdge edges;
        internal GraphVertex next;
        internal GraphVertex pred;
        internal GraphEdge backEdge;
        internal GraphVertex breadthFirst;
        internal int marker;
    }
}
