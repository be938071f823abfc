/*
 * Reports a method's graph-based complexity by building and reducing a fresh ECMeasurer graph for
 * each method; the class-level value goes through measureNestedSum.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
    public class EC : MethodMetric
    {
        public EC()
        {
        }

        public override void measure(AptClass type, IMetricResult result)
        {
            measureNestedSum(type, result);
        }

        public override void measure(AptMethod method, IMetricResult result)
        {
            ECMeasurer measurer = new ECMeasurer();
            result.setValue(measurer.measure(method));
        }

        private class ECMeasurer : GraphMeasurer
        {
            public ECMeasurer()
            {
            }

            public override bool reducedStrategy(GraphMeasurer.Node node)
            {
                GraphMeasurer.Node previous = node.previous();
                GraphMeasurer.Node next = node.next();
                // A node with exactly one in edge and one out edge is bypassed and deleted;
                // example: P→N→Q becomes P→Q. If P and Q are the same node the bypass leaves a
                // self-loop on it, and if all three are one node only its links are dropped.
                if (previous != null && next != null)
                {
                    bool changed = removeLink(previous, node);
                    changed &= removeLink(node, next);
                    if (previous != next || node != previous)
                    {
                        changed &= addLink(previous, next);
                        changed &= removeNode(node);
                    }
                    return changed;
                }
                // Drops a self-loop on a node that also has other edges.
                if (node.hasNext(node) && node.hasPrevious(node))
                {
                    return removeLink(node, node);
                }
                // Handles a two-node cycle whose sole predecessor leads only back here: the back
                // edge to that predecessor is removed.
                if (node.sizeNext() == 2 && previous != null && previous.next() == node)
                {
                    GraphMeasurer.Node[] nexts = node.nexts();
                    if (nexts[0] == previous || nexts[1] == previous)
                    {
                        return removeLink(node, previous);
                    }
                }
                return false;
            }
        }
    }
}
