/*
 * Collects traversed vertices and edges and hands them back as enumerators, optionally in a chosen
 * traversal order.
 */
using System.Collections;

namespace com.tormera.modules.nlayout.graph.structure 
{
	///
	/// @see TraversalFactory, TraversalCenter
	///
	public interface Traverse 
	{
		void attachVertexToProcess(TraversedVertex tVertex);

		void attachEdgeToProcees(TraversedEdge tEdge);

		void attachGraphElementToProcess(TraversedGraphElement tElement);

		IEnumerator verticesIterator();

		IEnumerator edgesIterator();

		IEnumerator verticesIterator(bool traversalOrder);
        
		IEnumerator edgesIterator(bool traversalOrder);

		IEnumerator iterator();

	}

	/// <summary>
	/// Values for traversalOrder: POST_ORDER is true and PRE_ORDER is false.
	/// </summary>
	public struct TraverseConstants
	{
		public const bool  POST_ORDER = true;
		public const bool PRE_ORDER  = false;
	}
}
