/*
 * Tree skeleton holding only ids: each node is stored by GraphElementId with its parent, its
 * children and the id of the edge binding it to its parent.
 */
using System.Collections;

using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.nlayout.graph.structure 
{
	public interface TreeStructure 
	{
		GraphElementId RootId
		{
			get;
			set;
		}

		bool Empty
		{
			get;
		}

		void addNode(GraphElementId nodeId, GraphElementId parentNodeId, GraphElementId bindEdgeId);

		GraphElementId getParentId(GraphElementId nodeId);

		IEnumerator getChildrenIds(GraphElementId nodeId);

		GraphElementId getBindEdgeId(GraphElementId childId);

		/// <summary>
		/// This returns an IList, whereas Tree's methods of the same names return bool.
		/// </summary>
		IList removeSubtreeWithNode(GraphElementId removedChildId);

		IList removeSubtree(GraphElementId removedChildId);

		bool isLeaf(GraphElementId nodeId);
		
		bool isRoot(GraphElementId nodeId);
	}
}
