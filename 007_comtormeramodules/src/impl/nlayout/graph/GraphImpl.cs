using System;
using System.Collections;
using System.Drawing;
using System.Text;

namespace com.tormera.modules.impl.nlayout.graph
{
	using PithyStructure = com.tormera.modules.impl.nlayout.graph.structure.impl.pithy.PithyStructure;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphListener = com.tormera.modules.nlayout.graph.GraphListener;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using GraphStructure = com.tormera.modules.nlayout.graph.structure.GraphStructure;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using IdGenerator = com.tormera.modules.nlayout.identification.IdGenerator;
	using Graphics = GraphicsUtil.Graphics;

	/// <summary>
	/// Default graph implementation. The graph is itself a vertex and the root of its structure:
	/// a vertex added with no parent becomes the graph's child. Elements are looked up by id.
	/// </summary>
	/// <seealso cref= com.tormera.modules.nlayout.graph.Graph </seealso>
	public class GraphImpl : VertexImpl, Graph
	{
		protected internal GraphStructure myStructure;
		protected internal IdGenerator myIdGenerator;
		protected internal ArrayList myListeners = new ArrayList();

		public GraphImpl(GraphElementId id) : base(id)
		{
			myStructure = new PithyStructure(this);
		}

		public GraphImpl(GraphElementId id, Point position, Size size) : base(id, position, size)
		{
			myStructure = new PithyStructure(this);
		}

		/// <summary>
		/// Gives ids to the dummy elements added without one.
		/// </summary>
		public virtual IdGenerator IdGenerator
		{
			get
			{
				return myIdGenerator;
			}
			set
			{
				myIdGenerator = value;
			}
		}

		public virtual bool Empty
		{
			get
			{
				return myStructure.Empty && myStructure.EdgesAmount == 0;
			}
		}

		public virtual int VerticesAmount
		{
			get
			{
				return myStructure.VerticesAmount;
			}
		}

		public virtual int EdgesAmount
		{
			get
			{
				return myStructure.EdgesAmount;
			}
		}

		//-- Listeners

		public virtual void addGraphListener(GraphListener listener)
		{
			if (listener != null && !myListeners.Contains(listener))
			{
				myListeners.Add(listener);
			}
		}

		public virtual void removeGraphListener(GraphListener listener)
		{
			myListeners.Remove(listener);
		}

		public virtual void fireContentChanged()
		{
			foreach (GraphListener listener in new ArrayList(myListeners))
			{
				listener.contentChanged();
			}
		}

		//-- Content

		public virtual bool addVertex(Vertex vertex)
		{
			if (vertex == null)
			{
				return false;
			}
			if (vertex.getParent() == null)
			{
				vertex.setParent(this);
			}
			return myStructure.addVertex(vertex);
		}

		/// <summary>
		/// Adds a helper vertex, first giving it a gray id when it has none.
		/// </summary>
		public virtual bool addDummyVertex(Vertex vertex)
		{
			if (vertex == null)
			{
				return false;
			}
			if (vertex.Id == null && myIdGenerator != null)
			{
				vertex.getDescriptor().Id = myIdGenerator.GrayId;
			}
			return addVertex(vertex);
		}

		/// <summary>
		/// An edge whose parent is unset takes the nearest common parent of its ends.
		/// </summary>
		public virtual bool addEdge(Edge edge)
		{
			if (edge == null)
			{
				return false;
			}
			if (edge.getParent() == null)
			{
				Vertex parent = null;
				if (edge.getStart() != null && edge.getEnd() != null)
				{
					parent = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.getNearestCommonPredecessor(edge.getStart(), edge.getEnd());
				}
				edge.setParent(parent == null ? this : parent);
			}
			return myStructure.addEdge(edge);
		}

		public virtual bool addDummyEdge(Edge edge)
		{
			if (edge == null)
			{
				return false;
			}
			if (edge.Id == null && myIdGenerator != null)
			{
				edge.getDescriptor().Id = myIdGenerator.GrayId;
			}
			return addEdge(edge);
		}

		public virtual bool substituteEdge(Edge edge, Edge substitute)
		{
			return myStructure.substituteEdge(edge, substitute);
		}

		public virtual bool deleteStar(GraphElementId graphElementId, IList removedElements)
		{
			return myStructure.deleteStar(graphElementId, removedElements);
		}

		//-- Queries

		public virtual Vertex getVertex()
		{
			return myStructure.getVertex();
		}

		public virtual Vertex getVertex(GraphElementId vertexId)
		{
			return myStructure.getVertex(vertexId);
		}

		public virtual Edge getEdge(GraphElementId edgeId)
		{
			return myStructure.getEdge(edgeId);
		}

		public virtual GraphElement getElement(GraphElementId graphElementId)
		{
			Vertex vertex = getVertex(graphElementId);
			if (vertex != null)
			{
				return vertex;
			}
			return getEdge(graphElementId);
		}

		public virtual IList getIncidentEdges(GraphElementId vertexId)
		{
			return myStructure.getIncidentEdges(vertexId);
		}

		public virtual IList getIncomingEdges(GraphElementId vertexId)
		{
			return myStructure.getIncomingEdges(vertexId);
		}

		public virtual IList getOutgoingEdges(GraphElementId vertexId)
		{
			return myStructure.getOutgoingEdges(vertexId);
		}

		public virtual IList getIncidentLoopEdges(GraphElementId vertexId)
		{
			ArrayList loops = new ArrayList();
			foreach (Edge edge in getIncidentEdges(vertexId))
			{
				if (edge.Loop)
				{
					loops.Add(edge);
				}
			}
			return loops;
		}

		public virtual IList getIncidentVertices(GraphElementId vertexId)
		{
			return myStructure.getIncidentVertices(vertexId);
		}

		public virtual IList getChildren(GraphElementId vertexId)
		{
			return myStructure.getChildren(vertexId);
		}

		public virtual int getVertexDegree(GraphElementId vertexId)
		{
			return countNonLoops(getIncidentEdges(vertexId));
		}

		public virtual int getVertexInDegree(GraphElementId vertexId)
		{
			return countNonLoops(getIncomingEdges(vertexId));
		}

		public virtual int getVertexOutDegree(GraphElementId vertexId)
		{
			return countNonLoops(getOutgoingEdges(vertexId));
		}

		private static int countNonLoops(IList edges)
		{
			int count = 0;
			foreach (Edge edge in edges)
			{
				if (!edge.Loop)
				{
					count++;
				}
			}
			return count;
		}

		public virtual ICollection verticesIds()
		{
			return myStructure.verticesIds();
		}

		public virtual ICollection edgesIds()
		{
			return myStructure.edgesIds();
		}

		public virtual ICollection edges()
		{
			return myStructure.edges();
		}

		public virtual ICollection vertices()
		{
			return myStructure.vertices();
		}

		public virtual bool containsVertex(GraphElementId vertexId)
		{
			return myStructure.containsVertex(vertexId);
		}

		public virtual bool containsEdge(GraphElementId edgeId)
		{
			return myStructure.containsEdge(edgeId);
		}

		public virtual bool containsElement(GraphElementId elementId)
		{
			return containsVertex(elementId) || containsEdge(elementId);
		}

		//-- Drawing

		public override void paint(Graphics g)
		{
			foreach (VertexImpl vertex in vertices())
			{
				vertex.paint(g);
			}
			foreach (EdgeImpl edge in edges())
			{
				edge.paint(g);
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("Graph: ");
			sb.Append(base.ToString());
			sb.Append("\n");
			sb.Append(myStructure);
			return sb.ToString();
		}
	}
}
