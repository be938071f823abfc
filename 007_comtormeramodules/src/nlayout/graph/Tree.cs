using System.Collections;

using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.nlayout.graph
{
	/// <summary>
	/// Tree API defines the view on tree-structured content used
	/// by some of layout functionalities.
	/// </summary>
	public interface Tree : Graph, Vertex 
	{
		Vertex EntryVertex
		{
			get;
			set;
		}
		/// <summary>
		/// Identifier of tree entry node
		/// </summary>
		GraphElementId EntryVertexId 
		{
			get;
		}

		bool Empty
		{
			get;
		}

		/// <summary>
		/// bindEdge is the edge that joins vertex to parent and is later returned by getBindEdge
		/// for the child.
		/// </summary>
		void addNode(Vertex vertex, Vertex parent, Edge bindEdge);

		GraphElementId getParentId(GraphElementId vertexId);

		Vertex getParent(GraphElementId vertexId);

		/// <summary>
		/// Returns an enumerator of ids, while getChildren returns the vertices as a list.
		/// </summary>
		IEnumerator getChildrenIds(GraphElementId vertexId);

		IList getChildren(GraphElementId vertexId);


		/// <summary>
		/// Keyed by the child id, because each non-root node has exactly one edge to its parent.
		/// </summary>
		Edge getBindEdge(GraphElementId childId);

		bool isLeaf(GraphElementId nodeId);

		bool isRoot(GraphElementId nodeId);

		/// <summary>
		/// Answer the sibling of the node specified on the left, considering the ordering
		/// of the node children imposed by the tree structure.
		/// </summary>
		GraphElementId getLeftBrotherId(GraphElementId nodeId);

		/// <summary>
		/// Answer the sibling of the node specified on the right, considering the ordering
		/// of the node children imposed by the tree structure.
		/// </summary>
		GraphElementId getRightBrotherId(GraphElementId nodeId);

		/// <summary>
		/// Answer the child which is on the right of all other children of the node specified,
		/// considering the ordering
		/// of the node children imposed by the tree structure.
		/// </summary>
		GraphElementId getRightMostChildId(GraphElementId nodeId);

		/// <summary>
		/// Answer the child which is on the left of all other children of the node specified,
		/// considering the ordering
		/// of the node children imposed by the tree structure.
		/// </summary>
		GraphElementId getLeftMostChildId(GraphElementId nodeId);

		/// <summary>
		/// Depth of the whole tree; the overload measures from localRootId down.
		/// </summary>
		int getDepth();

		int getDepth(GraphElementId localRootId);

		/// <summary>
		/// The two removal methods differ by name only: one says the given node goes with its
		/// subtree, the other says only the subtree under it.
		/// </summary>
		bool removeSubtreeWithNode(GraphElementId removedChildId);

		bool removeSubtree(GraphElementId removedChildId);
	}
}
