using System.Collections;

using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.graph.structure;

namespace com.tormera.modules.nlayout.graph 
{
	/// <summary>
	/// Provides functionalities necessary to retrieve the graph topologically
	/// complete information on its structure.
	/// </summary>
	public interface TopologyManager
	{
		/// <summary>
		/// Each list entry describes one connected component of the given graph.
		/// </summary>
		IList getConnectedComponents(Graph graph);

		IList getConnectedComponentsVertexContents(Graph graph);

		IList getConnectedComponentsRoots(Graph graph);

		/// <summary>
		/// Forest type is used as declared by the structure namespace; the inverse flag on the
		/// hierarchical form reverses the parent direction.
		/// </summary>
		Forest getSpanningTopologyForest(Graph graph);

		/// <summary>
		/// rootId picks the vertex from which the spanning tree is grown.
		/// </summary>
		Tree getSpanningTree(Graph graph, GraphElementId rootId);

		Forest getSpanningHierarchicalForest(Graph graph, bool inverseHierarchy);
	}
}
