/*
 * Edge variant of the pithy element: it exposes the stored element cast to Edge, reports itself as
 * not a vertex, and closes the brace that the base ToString leaves open.
 */
using Edge = global::com.tormera.modules.nlayout.graph.Edge;
using GraphElement = global::com.tormera.modules.nlayout.graph.GraphElement;

namespace com.tormera.modules.impl.nlayout.graph.structure.impl.pithy
{

    public class PithyEdge : PithyElement
    {
        public virtual Edge Edge
        {
            get
            {
                // The cast throws InvalidCastException if a non-Edge element was stored.
                return (Edge)this.myElement;
            }

            set
            {
                this.myElement = value;
            }
        }

        public PithyEdge(GraphElement element) : base(element)
        {
        }

        public override bool isVertex()
        {
            return false;
        }

        public override System.String ToString()
        {
            return base.ToString() + '}';
        }
    }
}
