using System.Collections;

namespace com.tormera.modules.impl.nlayout.graph.structure
{
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using GraphApplicableFunction = com.tormera.modules.nlayout.graph.structure.GraphApplicableFunction;
	using Traversal = com.tormera.modules.nlayout.graph.structure.TraversalCenter;
	using TraversalFactory = com.tormera.modules.nlayout.graph.structure.TraversalFactory;
	using Traverse = com.tormera.modules.nlayout.graph.structure.Traverse;
	using TraverseConstants = com.tormera.modules.nlayout.graph.structure.TraverseConstants;
	using TraversedEdge = com.tormera.modules.nlayout.graph.structure.TraversedEdge;
	using TraversedGraphElement = com.tormera.modules.nlayout.graph.structure.TraversedGraphElement;
	using TraversedVertex = com.tormera.modules.nlayout.graph.structure.TraversedVertex;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;

	/// <summary>
	/// Creates traverses and the center that walks a graph along its outgoing edges.
	/// </summary>
	public class TraversalFactoryImpl : TraversalFactory
	{
		private Traversal myTraversalCenter = new TraversalCenterImpl();

		public virtual Traversal TraversalCenter
		{
			get
			{
				return myTraversalCenter;
			}
		}

		public virtual Traverse createTraverse()
		{
			return new TraverseImpl();
		}
	}

	/// <summary>
	/// Depth-first, breadth-first and topological walks. A null start list starts from every
	/// vertex in the graph's order; each vertex is visited once.
	/// </summary>
	public class TraversalCenterImpl : Traversal
	{
		public virtual Traverse getDeepFirstTraversal(Graph graph, IList startVertexIds, bool order)
		{
			TraverseImpl traverse = new TraverseImpl();
			Hashtable visited = new Hashtable();
			foreach (GraphElementId startId in starts(graph, startVertexIds))
			{
				if (!visited.ContainsKey(startId))
				{
					deepFirst(graph, startId, null, true, order, visited, traverse);
				}
			}
			return traverse;
		}

		private void deepFirst(Graph graph, GraphElementId vertexId, TraversedVertexImpl predecessor, bool start, bool order, Hashtable visited, TraverseImpl traverse)
		{
			visited[vertexId] = null;
			TraversedVertexImpl current = new TraversedVertexImpl(graph.getVertex(vertexId), start, graph.getVertexOutDegree(vertexId) == 0);
			link(predecessor, current);
			if (order == TraverseConstants.PRE_ORDER)
			{
				traverse.attachVertexToProcess(current);
			}
			foreach (Edge edge in graph.getOutgoingEdges(vertexId))
			{
				GraphElement end = edge.getEnd();
				if (end is Vertex && !visited.ContainsKey(end.Id))
				{
					traverse.attachEdgeToProcees(new TraversedEdgeImpl(edge));
					deepFirst(graph, end.Id, current, false, order, visited, traverse);
				}
			}
			if (order == TraverseConstants.POST_ORDER)
			{
				traverse.attachVertexToProcess(current);
			}
		}

		public virtual void applyDeepFirstTraversal(Graph graph, IList startVertexIds, GraphApplicableFunction actor, bool order)
		{
			apply(getDeepFirstTraversal(graph, startVertexIds, order), actor);
		}

		public virtual Traverse getBreathFirstTraversal(Graph graph, IList startVertexIds)
		{
			TraverseImpl traverse = new TraverseImpl();
			Hashtable visited = new Hashtable();
			foreach (GraphElementId startId in starts(graph, startVertexIds))
			{
				if (visited.ContainsKey(startId))
				{
					continue;
				}
				visited[startId] = null;
				Queue queue = new Queue();
				queue.Enqueue(new TraversedVertexImpl(graph.getVertex(startId), true, graph.getVertexOutDegree(startId) == 0));
				TraversedVertexImpl predecessor = null;
				while (queue.Count > 0)
				{
					TraversedVertexImpl current = (TraversedVertexImpl) queue.Dequeue();
					link(predecessor, current);
					predecessor = current;
					traverse.attachVertexToProcess(current);
					foreach (Edge edge in graph.getOutgoingEdges(current.Id))
					{
						GraphElement end = edge.getEnd();
						if (end is Vertex && !visited.ContainsKey(end.Id))
						{
							visited[end.Id] = null;
							traverse.attachEdgeToProcees(new TraversedEdgeImpl(edge));
							queue.Enqueue(new TraversedVertexImpl((Vertex) end, false, graph.getVertexOutDegree(end.Id) == 0));
						}
					}
				}
			}
			return traverse;
		}

		public virtual void applyBreathFirstTraversal(Graph graph, IList startVertexIds, GraphApplicableFunction actor)
		{
			apply(getBreathFirstTraversal(graph, startVertexIds), actor);
		}

		/// <summary>
		/// Every vertex comes after the starts of its incoming edges; vertices on a cycle are left
		/// out.
		/// </summary>
		public virtual Traverse getTopologicalTraversal(Graph graph)
		{
			TraverseImpl traverse = new TraverseImpl();
			Hashtable inDegrees = new Hashtable();
			Queue ready = new Queue();
			foreach (GraphElementId vertexId in graph.verticesIds())
			{
				int inDegree = graph.getVertexInDegree(vertexId);
				inDegrees[vertexId] = inDegree;
				if (inDegree == 0)
				{
					ready.Enqueue(vertexId);
				}
			}
			TraversedVertexImpl predecessor = null;
			while (ready.Count > 0)
			{
				GraphElementId vertexId = (GraphElementId) ready.Dequeue();
				TraversedVertexImpl current = new TraversedVertexImpl(graph.getVertex(vertexId), predecessor == null, graph.getVertexOutDegree(vertexId) == 0);
				link(predecessor, current);
				predecessor = current;
				traverse.attachVertexToProcess(current);
				foreach (Edge edge in graph.getOutgoingEdges(vertexId))
				{
					GraphElement end = edge.getEnd();
					if (edge.Loop || !(end is Vertex) || !inDegrees.ContainsKey(end.Id))
					{
						continue;
					}
					traverse.attachEdgeToProcees(new TraversedEdgeImpl(edge));
					int inDegree = (int) inDegrees[end.Id] - 1;
					inDegrees[end.Id] = inDegree;
					if (inDegree == 0)
					{
						ready.Enqueue(end.Id);
					}
				}
			}
			return traverse;
		}

		public virtual void applyTopologicalTraversal(Graph graph, GraphApplicableFunction actor)
		{
			apply(getTopologicalTraversal(graph), actor);
		}

		private static ICollection starts(Graph graph, IList startVertexIds)
		{
			return startVertexIds != null ? (ICollection) startVertexIds : graph.verticesIds();
		}

		private static void link(TraversedVertexImpl predecessor, TraversedVertexImpl current)
		{
			current.Predecessor = predecessor;
			if (predecessor != null)
			{
				predecessor.Successor = current;
			}
		}

		private static void apply(Traverse traverse, GraphApplicableFunction actor)
		{
			IEnumerator elements = traverse.iterator();
			while (elements.MoveNext())
			{
				actor.apply((TraversedGraphElement) elements.Current);
			}
		}
	}

	/// <summary>
	/// The visited vertices and edges, each list in visiting order.
	/// </summary>
	public class TraverseImpl : Traverse
	{
		private ArrayList myVertices = new ArrayList();
		private ArrayList myEdges = new ArrayList();
		private ArrayList myElements = new ArrayList();

		public virtual void attachVertexToProcess(TraversedVertex tVertex)
		{
			myVertices.Add(tVertex);
			myElements.Add(tVertex);
		}

		public virtual void attachEdgeToProcees(TraversedEdge tEdge)
		{
			myEdges.Add(tEdge);
			myElements.Add(tEdge);
		}

		public virtual void attachGraphElementToProcess(TraversedGraphElement tElement)
		{
			if (tElement is TraversedVertex)
			{
				attachVertexToProcess((TraversedVertex) tElement);
			}
			else
			{
				attachEdgeToProcees((TraversedEdge) tElement);
			}
		}

		public virtual IEnumerator verticesIterator()
		{
			return myVertices.GetEnumerator();
		}

		public virtual IEnumerator edgesIterator()
		{
			return myEdges.GetEnumerator();
		}

		/// <summary>
		/// PRE_ORDER gives the visiting order, POST_ORDER the reverse.
		/// </summary>
		public virtual IEnumerator verticesIterator(bool traversalOrder)
		{
			return ordered(myVertices, traversalOrder);
		}

		public virtual IEnumerator edgesIterator(bool traversalOrder)
		{
			return ordered(myEdges, traversalOrder);
		}

		public virtual IEnumerator iterator()
		{
			return myElements.GetEnumerator();
		}

		private static IEnumerator ordered(ArrayList list, bool traversalOrder)
		{
			if (traversalOrder == TraverseConstants.PRE_ORDER)
			{
				return list.GetEnumerator();
			}
			ArrayList reversed = new ArrayList(list);
			reversed.Reverse();
			return reversed.GetEnumerator();
		}
	}

	public class TraversedVertexImpl : TraversedVertex
	{
		private GraphElement myElement;
		private bool myStart;
		private bool myLeaf;

		public TraversedVertexImpl(Vertex vertex, bool start, bool leaf)
		{
			myElement = vertex;
			myStart = start;
			myLeaf = leaf;
		}

		public virtual GraphElement GraphElement
		{
			get
			{
				return myElement;
			}
			set
			{
				myElement = value;
			}
		}

		public virtual GraphElementId Id
		{
			get
			{
				return myElement.Id;
			}
		}

		public virtual Vertex Vertex
		{
			get
			{
				return (Vertex) myElement;
			}
		}

		public virtual bool Start
		{
			get
			{
				return myStart;
			}
		}

		public virtual bool Leaf
		{
			get
			{
				return myLeaf;
			}
		}

		public virtual TraversedVertex Successor { get; set; }

		public virtual TraversedVertex Predecessor { get; set; }
	}

	public class TraversedEdgeImpl : TraversedEdge
	{
		private GraphElement myElement;

		public TraversedEdgeImpl(Edge edge)
		{
			myElement = edge;
		}

		public virtual GraphElement GraphElement
		{
			get
			{
				return myElement;
			}
			set
			{
				myElement = value;
			}
		}

		public virtual GraphElementId Id
		{
			get
			{
				return myElement.Id;
			}
		}

		public virtual Edge Edge
		{
			get
			{
				return (Edge) myElement;
			}
		}
	}
}
