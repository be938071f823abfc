/*
 * Adjacency view of a graph. Vertices and edges are added and looked up by GraphElementId. It
 * gives the incident, incoming and outgoing edges of each vertex and removes a vertex together
 * with its star of edges.
 */
using System.Collections;

using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.nlayout.graph.structure
{
	/// <summary>
	/// Defines a specific structure of a graph, including the Adjacency Map of the Graph.
	/// </summary>
	public interface GraphStructure
	{
		bool Empty
		{
			get;
		}

		int VerticesAmount
		{
			get;
		}

		int EdgesAmount
		{
			get;
		}

		bool addVertex(Vertex vertex);

		bool addEdge(Edge edge);

		bool substituteEdge(Edge edge, Edge substitue);

		/// <summary>
		/// The overload with no id returns a single vertex without naming which one.
		/// </summary>
		Vertex getVertex();

		Vertex getVertex(GraphElementId vertexId);

		Edge getEdge(GraphElementId edgeId);

		IList getIncidentEdges(GraphElementId vertexId);

		IList getIncomingEdges(GraphElementId vertexId);

		IList getOutgoingEdges(GraphElementId vertexId);

		IList getIncidentVertices(GraphElementId vertexId);

		IList getChildren(GraphElementId vertexId);

		/// <summary>
		/// Takes a caller-supplied list named removedElements alongside the vertex id and returns a
		/// bool.
		/// </summary>
		bool deleteStar(GraphElementId vertexId, IList removedElements);

		ICollection verticesIds();

		ICollection vertices();

		ICollection edgesIds();

		ICollection edges();
		
		bool containsVertex(GraphElementId vertexId);

		bool containsEdge(GraphElementId edgeId);
	}
}
