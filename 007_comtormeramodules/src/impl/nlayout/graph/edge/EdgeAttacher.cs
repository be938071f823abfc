using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
    /// <summary>
    /// Joins an edge's end points to the sides of its nodes.
    /// </summary>
    public interface EdgeAttacher
    {
        /// <summary>
        /// The start flag chooses which end of the edge is checked.
        /// </summary>
        bool checkAttach(Edge edge, bool start);

        /// <summary> This method attaches start and end points of specified edge to nodes.</summary>
        void attach(Edge edge);

    }
}
