/*
 * Searches the monitor graph for cycles and reports each cycle as a possible deadlock. It emits
 * one message per edge, and under each edge the chain of calls through which that lock order was
 * reached. Each edge keeps bits for the loop ids it was reported under, so the same cycle found
 * again from another start vertex is not repeated.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.audit.impl;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.core.plugin.audit;

    public class DEADLOCK : AuditRuleImpl
    {
        public DEADLOCK()
            : base(DECLARATION_GRP | RESOURCE_LOCK_REQ)
        {
        }

        public override void setParameters(IParameterRegistry registry)
        {
            // These flags are static on the analyzer, so they apply to every instance of it.
            LockAnalyzer.reportAllLoops = registry.getBooleanValue("report-all-loops", false);
            LockAnalyzer.allPublicReentrant = registry.getBooleanValue("all-public-reentrant", false);
            LockAnalyzer.overrideAlienMethods = registry.getBooleanValue("override-alien-methods", false);
        }

        private void message(GraphEdge edge, int loopId, IAuditMessage loopMsg)
        {
            // Ids above 63 wrap onto the same 64 bits; id 65 sets bit 1, just like id 1.
            edge.mask |= 1L << (loopId & 63);
            IAuditMessage msg = message(loopMsg, edge.expr, "AuditDEADLOCK.2", new object[] { loopId });
            // The trail climbs parent contexts and stops at the first one with no invocation,
            // which is either the closure root or the nested-block marker.
            for (CallContext cc = edge.callCtx; cc.inv != null; cc = cc.up)
            {
                message(msg, cc.inv.callExpr, "AuditDEADLOCK.3", new object[] { loopId, cc.inv.method.method });
            }
        }

        public override void analyzeModel(AptModel model)
        {
            int loopId = 0;
            int step = 1;
            // Each start vertex gets a fresh step value, so marker == step means visited in this
            // search and no clearing is needed between searches.
            for (GraphVertex start = this.LockAnalyzer.Vertices; start != null; start = start.next)
            {
                start.breadthFirst = null;
                start.marker = step;
                GraphVertex front = start;
                bool hasLoops = false;
                do
                {
                    GraphVertex nextFront = null;
                    for (GraphVertex current = front; current != null; current = current.breadthFirst)
                    {
                        for (GraphEdge edge = current.edges; edge != null; edge = edge.next)
                        {
                            GraphVertex vertex = edge.vertex;
                            if (vertex == start)
                            {
                                // circuit is closed
                                long mask = edge.mask;
                                // The masks are ANDed along the breadth-first tree path; a nonzero
                                // result means every edge of this cycle already shares one
                                // reported id. Example: a two-edge cycle reported as loop 1 has
                                // bit 2 set on both edges, so starting from its other vertex gives
                                // mask 2 and no second report.
                                for (GraphVertex w = current; w != start; w = w.pred)
                                {
                                    mask &= w.backEdge.mask;
                                }
                                hasLoops = true;
                                if (mask == 0)
                                {
                                    loopId += 1;
                                    IAuditMessage msg = message(edge.expr, "AuditDEADLOCK.1", new object[] { loopId });
                                    message(edge, loopId, msg);
                                    for (GraphVertex w = current; w != start; w = w.pred)
                                    {
                                        message(w.backEdge, loopId, msg);
                                    }
                                }
                            }
                            else if (vertex.marker != step)
                            {
                                // Records the tree path, previous vertex and the edge used, so a
                                // closed cycle can be walked back to start.
                                vertex.pred = current;
                                vertex.marker = step;
                                vertex.breadthFirst = nextFront;
                                nextFront = vertex;
                                vertex.backEdge = edge;
                            }
                        }
                    }
                    front = nextFront;
                } while (front != null && (!hasLoops || LockAnalyzer.reportAllLoops));
                ++step;
            }
        }
    }
}
