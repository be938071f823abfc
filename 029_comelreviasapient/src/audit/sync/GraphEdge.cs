/*
 * Directed monitor-graph edge meaning the target lock is taken while the source is held; it keeps
 * the source position, the call context for the report trail, and reported-loop bits.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;

    public class GraphEdge
    {
        internal GraphEdge next;
        internal AptPosition expr;
        internal GraphVertex vertex;
        internal CallContext callCtx;
        internal long mask;

        public GraphEdge(GraphVertex vertex, AptPosition expr, GraphEdge sibling, CallContext cc)
        {
            this.next = sibling;
            this.callCtx = cc;
            this.mask = 0;
            this.expr = expr;
            this.vertex = vertex;
        }
    }
}
