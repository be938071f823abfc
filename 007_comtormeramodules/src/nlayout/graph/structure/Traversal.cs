using System.Collections;

using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.nlayout.graph.structure
{
	/// <summary>
	/// @see TraversalFactory, Traverse
	/// </summary>
	public interface TraversalCenter 
	{
		/// <summary>
		/// Return the depth-first traversal of the vertexes presented in graph.
		/// </summary>
		Traverse getDeepFirstTraversal(Graph graph, IList startVertexIds, bool order);

		/// <summary>
		/// @see getDeepFirstTraversal
		/// </summary>
		void applyDeepFirstTraversal(Graph graph, IList startVertexIds,
			GraphApplicableFunction actor, bool order);

		/// <summary>
		/// @see getDeepFirstTraversal
		/// </summary>
		Traverse getBreathFirstTraversal(Graph graph, IList startVertexIds);

		/// <summary>
		/// @see getDeepFirstTraversal
		/// </summary>
		void applyBreathFirstTraversal(Graph graph, IList startVertexIds, GraphApplicableFunction actor);

		/// <summary>
		/// Return the topological traversal of the graph.
		/// </summary>
		Traverse getTopologicalTraversal(Graph graph);

		/// <summary>
		/// @see getTopologicalTraversal
		/// </summary>
		void applyTopologicalTraversal(Graph graph, GraphApplicableFunction actor);
	}

	/// <summary>
	/// @see TraversalCenter, Traverse
	/// </summary>
	public interface TraversalFactory
	{
		TraversalCenter TraversalCenter
		{
			get;
		}

		Traverse createTraverse();
	}
}
