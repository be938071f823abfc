/*
 * Keeps a working copy of an external Graph or GraphSubset so a layered layout can run on it
 * without touching the source, then builds a new Graph from the result. The scan copies each
 * vertex and edge into myGraph under the same ids and stores an SVertexInfo or SEdgeInfo in each
 * element's Data; the getters and setters below read and write those records. Layer numbers are
 * grouped per connected component in myLayeredVertexCollection. restructureEdges and bendEdge
 * split edges into chains of dummy vertices and edges whose ids are kept in myLocalIds.
 * scanToExternalGraph later drops the dummies and joins each chain back into one polyline edge
 * carrying the original id. Connected components are computed lazily into myCCs, and the methods
 * that add dummies look up their component there.
 */
namespace com.tormera.modules.impl.nlayout.alg.old.structure{
	using System.Drawing;
	
	using System.Collections;
	using System;
	using System.Text;
	
	using static com.tormera.modules.nlayout.LayoutAccess;
	using Forest = com.tormera.modules.nlayout.graph.Forest;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphElementFactory = com.tormera.modules.nlayout.graph.GraphElementFactory;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using EdgeSegmentLine = com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine;
	using LineSegment = com.tormera.modules.nlayout.geometry.LineSegment;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using IdGenerator = com.tormera.modules.nlayout.identification.IdGenerator;
	
	/// <summary>
	/// All layout state lives in the Data objects of myGraph's elements and in the sorted lists
	/// below, so callers identify vertices and edges by GraphElementId rather than holding element
	/// references.
	/// </summary>
	public class SGraph
	{
		/// <summary>
		/// Chooses how myExternalGraphElements is cast by every accessor that reads the source:
		/// true means a Graph, false means a GraphSubset.
		/// </summary>
		private bool myExternalDataIsGraph = true;
		private Graph myGraph;
		/// <summary>
		/// Only read after construction: vertices and edges during the scan, then per-id Data,
		/// labels and descriptors during scanToExternalGraph.
		/// </summary>
		private System.Object myExternalGraphElements; // SGraph(Graph) or SGraph(GraphSubset)
		/// <summary>
		/// Supplies the GrayId for the internal graph, every component subset and every dummy
		/// element, and is handed to the exported graph.
		/// </summary>
		private IdGenerator myGraphIdGenerator;
		private GraphElementFactory myGraphElementFactory;
		
		
		/// <summary>
		/// Both defaults are empty (zero), so bend vertices are zero-sized; createDummyPair keeps
		/// only the extent it measures along the hierarchy direction.
		/// </summary>
		public static readonly Point DEFAULT_DUMMY_POSITION = Point.Empty;
		public static readonly Size DEFAULT_DUMMY_SIZE = Size.Empty;
		
		/// <summary>
		/// Maps a component id (the SGraphSubset's own gray id) to its SGraphSubset; null until
		/// findConnectedComponents runs, and replaced entirely each time it runs.
		/// </summary>
		private SortedList myCCs;
		/// <summary>
		/// Built lazily by sortCCsByCardinality from myCCs.
		/// </summary>
		private ArrayList mySortedCCs; // sorted decr
		/// <summary>
		/// Maps a component id to the forest entry vertex recorded for it by getLayeringForest;
		/// empty before that call.
		/// </summary>
		private SortedList myRoots = new SortedList();
		
		/// <summary>
		/// Two-level map: component id to a SortedList of layer number to ArrayList of Vertex. It
		/// is filled only through setLayerNoToVertex and rekeyed by compressComponents.
		/// </summary>
		private SortedList myLayeredVertexCollection = new SortedList();
		
		/// <summary>
		/// Both bounds start at 0 and only widen in setLayerNoToVertex, so the minimum never
		/// exceeds 0 and the maximum only drops below 0 when compressComponents assigns it.
		/// </summary>
		private int myMinLayerNo;
		private int myMaxLayerNo;

		/// <summary>
		/// Ids of every vertex and edge this class creates (dummy and bend vertices, chain edges).
		/// The export skips them or follows them as chains. Contains is a linear scan.
		/// </summary>
		private ArrayList myLocalIds = new ArrayList();
		
		/// <summary>
		/// Ids of the internal graph, so dummy vertices are included once they have been added.
		/// </summary>
		public virtual ICollection VerticesIds
		{
			get
			{
				return myGraph.verticesIds();
			}			
		}
		
		/// <summary>
		/// Yields one root vertex per component; empty until getLayeringForest has run.
		/// </summary>
		public virtual System.Collections.IEnumerator CCRootsIterator
		{
			get
			{
				return myRoots.Values.GetEnumerator();
			}			
		}
		
		/// <summary>
		/// Current layer bounds across all components, see the field notes on how they change.
		/// </summary>
		public virtual int MinLayerNo
		{
			get
			{
				return myMinLayerNo;
			}			
		}
		public virtual int MaxLayerNo
		{
			get
			{
				return myMaxLayerNo;
			}			
		}
		
		/// <summary>
		/// For a subset, collection 1 is read as vertices, the same kind number getVertexFromGraph
		/// passes to getGraphElement.
		/// </summary>
		private IEnumerator VerticesIteratorFromGraph
		{
			get
			{
				if (!myExternalDataIsGraph)
				{
					return ((GraphSubset) myExternalGraphElements).getCollection(1).GetEnumerator();
				}
				else
				{
					return ((Graph) myExternalGraphElements).vertices().GetEnumerator();
				}
			}			
		}
		
		/// <summary>
		/// For a subset, collection 2 is read as edges, matching getSimpleEdgeFromGraph.
		/// </summary>
		private IEnumerator SimpleEdgesIteratorFromGraph
		{
			get
			{
				if (!myExternalDataIsGraph)
				{
					return ((GraphSubset) myExternalGraphElements).getCollection(2).GetEnumerator();
				}
				else
				{
					return ((Graph) myExternalGraphElements).edges().GetEnumerator();
				}
			}			
		}
		
		/// <summary>
		/// A subset has no id of its own, so scanToExternalGraph passes null to createGraph in that
		/// case.
		/// </summary>
		private GraphElementId IdFromGraph
		{
			get
			{
				if (!myExternalDataIsGraph)
				{
					return null;
				}
				else
				{
					return ((Graph) myExternalGraphElements).Id;
				}
			}			
		}
		
		/// <summary>
		/// The first read sorts, which in turn computes components if needed; later reads return
		/// the same list.
		/// </summary>
		public virtual System.Collections.ArrayList ConnectedComponentsSortedByCardinality
		{
			get
			{
				if (mySortedCCs == null)
				{
					sortCCsByCardinality();
				}
				
				return mySortedCCs;
			}			
		}
		
		/// <summary>
		/// Computed on first read; getLayeringForest recomputes it unconditionally.
		/// </summary>
		public virtual SortedList ConnectedComponents
		{
			get
			{
				if (myCCs == null)
				{
					findConnectedComponents();
				}
				
				return myCCs;
			}
			
		}
		
		/// <summary>
		/// Creates an empty internal graph with a fresh gray id; the other constructors chain here
		/// and then scan their source.
		/// </summary>
		public SGraph(IdGenerator idGenerator)
		{
			myGraphElementFactory = LayoutFactoryManager.GraphElementFactory;
			
			myGraph = myGraphElementFactory.createGraph(idGenerator.GrayId);
			myGraph.IdGenerator = idGenerator;
			myGraphIdGenerator = idGenerator;
		}
		
		/// <summary>
		/// Reuses the source graph's IdGenerator, so gray ids for dummies come from the same
		/// generator as the source's ids.
		/// </summary>
		public SGraph(Graph externalGraph):this(externalGraph.IdGenerator)
		{
			myExternalGraphElements = externalGraph;
			myExternalDataIsGraph = true;
			scanFromExternalGraph();
		}
		
		/// <summary>
		/// A subset carries no generator, so the caller supplies the one used for the internal
		/// graph and all dummies.
		/// </summary>
		public SGraph(GraphSubset graphSubset, IdGenerator idGenerator):this(idGenerator)
		{
			myExternalGraphElements = graphSubset;
			myExternalDataIsGraph = false;
			scanFromExternalGraph();
		}
		
		/// <summary>
		/// Vertices are copied before edges because each edge finds its endpoints in myGraph by id.
		/// An edge whose start or end vertex was not copied, such as a subset edge reaching outside
		/// the subset, is dropped silently.
		/// </summary>
		public virtual void  scanFromExternalGraph()
		{
			IEnumerator verticesIterator = VerticesIteratorFromGraph;
			Vertex vertex;
			GraphElementId vertexId;
			Vertex newVertex;
			while (verticesIterator.MoveNext())
			{
				vertex = (Vertex) verticesIterator.Current;
				vertexId = vertex.Id;
				newVertex = myGraphElementFactory.createVertex(vertexId);
				// Position and size are copied, but the source Data is replaced by SVertexInfo;
				// scanToExternalGraph puts the source Data back from getVertexFromGraph.
				newVertex.getDescriptor().setPosition(vertex.getDescriptor().X, vertex.getDescriptor().Y);
				newVertex.getDescriptor().setSize(vertex.getDescriptor().Width, vertex.getDescriptor().Height);
				newVertex.Data = new SVertexInfo(vertex.getDescriptor().Width, vertex.getDescriptor().Height);
				
				myGraph.addVertex(newVertex);
			}
			
			
			IEnumerator simpleEdgesIterator = SimpleEdgesIteratorFromGraph;
			Rectangle bounds = Rectangle.Empty;
			while (simpleEdgesIterator.MoveNext())
			{
				Edge simpleEdge = (Edge) simpleEdgesIterator.Current;
				GraphElementId edgeId = simpleEdge.Id;
				Vertex startVertex = myGraph.getVertex(simpleEdge.getStart().Id);
				// A loop's end is taken to be its start, so the end is not looked up.
				Vertex endVertex = simpleEdge.Loop?startVertex:myGraph.getVertex(simpleEdge.getEnd().Id);
				
				if ((startVertex != null) && (endVertex != null))
				{
					// SEdgeInfo keeps the source edge; getEdgeNativeId later reads its id from
					// here for chain edges that share this object.
					SEdgeInfo info = new SEdgeInfo(simpleEdge);
					Edge newEdge = myGraphElementFactory.createEdge(edgeId, startVertex, endVertex, simpleEdge.getDescriptor().Constraints.Copy, null);
					newEdge.Data = info;
					
					// Loops are marked ignored so edge iteration and layer-neighbour queries skip
					// them. Their default body is computed right away and its bounds are merged
					// into the start vertex's info, so the loop's extent enters that vertex's
					// distances.
					if (simpleEdge.Loop)
					{
						info.Ignored = true;
						
						newEdge.calculateDefaultBody();
						// bounds is reused across loops, so its size is cleared before each
						// getBoundsTo call.
						bounds.Size = Size.Empty;
						bounds = newEdge.getBoundsTo(bounds);
						correctVertexDistances(startVertex, bounds);
					}
					
					newEdge.getDescriptor().readFrom(simpleEdge.getDescriptor());
					myGraph.addEdge(newEdge);
				}
			}
		}
		
		/// <summary>
		/// Merges the correction rectangle, together with the vertex position obtained through
		/// getPositionTo, into the vertex's SVertexInfo.
		/// </summary>
		private void  correctVertexDistances(Vertex vertex, Rectangle correction)
		{
			SVertexInfo vertexInfo = (SVertexInfo) vertex.Data;
			vertexInfo.mergeBounds(vertex.getPositionTo(Point.Empty), correction);
		}
		
		/// <summary>
		/// Builds a fresh Graph under the source's id. The first pass copies only non-local
		/// vertices. The second pass handles only edges whose start is non-local. A chain of local
		/// dummies is therefore walked once, from its real start vertex, and every edge starting at
		/// a dummy is reached through that walk rather than on its own.
		/// </summary>
		public virtual Graph scanToExternalGraph()
		{
			Graph externalGraph = myGraphElementFactory.createGraph(IdFromGraph);
			externalGraph.IdGenerator = myGraphIdGenerator;
			
			IEnumerator graphVerticesIterator = myGraph.verticesIds().GetEnumerator();
			GraphElementId vertexId;
			Vertex oldVertex;
			Vertex newVertex;
			while (graphVerticesIterator.MoveNext())
			{
				vertexId = (GraphElementId) graphVerticesIterator.Current;
				if (!idIsLocal(vertexId))
				{
					oldVertex = myGraph.getVertex(vertexId);
					newVertex = myGraphElementFactory.createVertex(vertexId);
					newVertex.getDescriptor().setPosition(oldVertex.getDescriptor().X, oldVertex.getDescriptor().Y);
					newVertex.getDescriptor().setSize(oldVertex.getDescriptor().Width, oldVertex.getDescriptor().Height); // do not take width and hegiht from vertexInfo i.e. because of dummy vertices
					// Restores the source vertex's Data in place of the layout SVertexInfo.
					newVertex.Data = getVertexFromGraph(vertexId).Data;
					externalGraph.addVertex(newVertex);
				}
			}
			
			
			
			IEnumerator graphEdgesIterator = myGraph.edgesIds().GetEnumerator();
			while (graphEdgesIterator.MoveNext())
			{
				// Despite its name, vertexId holds an edge id in this loop.
				vertexId = (GraphElementId) graphEdgesIterator.Current;
				Edge oldEdge = myGraph.getEdge(vertexId);
				GraphElement oldEdgeStart = oldEdge.getStart();
				// Edges that start at a dummy vertex are skipped here, because they are covered
				// when a chain is walked from its non-local start.
				if (!idIsLocal(oldEdgeStart.Id))
				{
					Vertex oldEdgeEnd = (Vertex) oldEdge.getEnd();
					if (idIsLocal(oldEdgeEnd.Id)) // must arrive from segment's "tail"
					{
						// Collects points from segment 0 of each chain edge. For A-d1-d2-B with
						// edges e0, e1, e2 the list is e0.Out, e0.In, e1.Out, e1.In, e2.Out,
						// e2.In: six points giving five line segments. The walk stops at the first
						// non-local vertex.
						ArrayList points = new ArrayList();
						Edge curEdge = oldEdge; // assume there is at least one edge(dummy) incident to the oldEdgeEnd and local
						Vertex curVertex = oldEdgeEnd;
						
						EdgeSegmentLine beginEndCurLine = (EdgeSegmentLine) oldEdge.Body.getSegmentWithNo(0);
						points.Add(beginEndCurLine.OutPoint);
						while (idIsLocal(curVertex.Id))
						{
							points.Add(beginEndCurLine.InPoint);
							// Each local vertex is expected to have exactly two incident edges,
							// since getAnotherIncidentEdge reads only index 0 or 1.
							curEdge = getAnotherIncidentEdge(curEdge, curVertex);
							curVertex = (Vertex) curEdge.getAnotherEndPoint(curVertex.Id);
							beginEndCurLine = (EdgeSegmentLine) curEdge.Body.getSegmentWithNo(0);
							points.Add(beginEndCurLine.OutPoint);
						}
						points.Add(beginEndCurLine.InPoint);
						
						// The exported edge takes the native id of the original edge, read from
						// the shared SEdgeInfo, and its endpoints are the chain's non-local ends
						// found again in externalGraph.
						Edge newEdge = myGraphElementFactory.createEdge(getEdgeNativeId(oldEdge), externalGraph.getVertex(oldEdgeStart.Id), externalGraph.getVertex(curVertex.Id), oldEdge.getDescriptor().Constraints.Copy, null);
						newEdge.getDescriptor().readFrom(oldEdge.getDescriptor());
						newEdge.Body.reset(getLineSegments(points));
						externalGraph.addEdge(newEdge);
						// reduceBody runs after the edge is added, on the polyline built from the
						// collected points.
						newEdge.reduceBody();
						// copy visual information (labels, data)
						Edge simpleEdge = getSimpleEdgeFromGraph(newEdge.Id);
						newEdge.Labels = simpleEdge.Labels;
						newEdge.Data = simpleEdge.Data;
						newEdge.getDescriptor().readFrom(simpleEdge.getDescriptor());

						SVertexInfo vertexStartDescriptor = getVertexInfo(oldEdgeStart.Id);
						SVertexInfo vertexEndDescriptor = getVertexInfo(curVertex.Id);
						// When both ends finish on the same layer, the polyline is replaced by the
						// default body; both branches do this regardless of the difference in
						// relative position.
						if (vertexStartDescriptor.LayerNo == vertexEndDescriptor.LayerNo)
						{
							if (System.Math.Abs(vertexStartDescriptor.RelativePosition - vertexEndDescriptor.RelativePosition) == 1)
							{
								newEdge.calculateDefaultBody();
							}
							else
							{
								newEdge.calculateDefaultBody();
							}
						}
					}
					else
					{
						// may arrive from segment's head. good
						Edge newEdge = myGraphElementFactory.createEdge(vertexId, externalGraph.getVertex(oldEdgeStart.Id), externalGraph.getVertex(oldEdgeEnd.Id), oldEdge.getDescriptor().Constraints.Copy, oldEdge.Body.StructureCopy);
						newEdge.getDescriptor().readFrom(oldEdge.getDescriptor());
						externalGraph.addEdge(newEdge);
						// copy visual information (labels, data)
						Edge simpleEdge = getSimpleEdgeFromGraph(vertexId);
						newEdge.Labels = simpleEdge.Labels;
						newEdge.Data = simpleEdge.Data;
					}
				}
			}
			
			return externalGraph;
		}
		
		/// <summary>
		/// Linear membership test on myLocalIds.
		/// </summary>
		private bool idIsLocal(GraphElementId id)
		{
			return myLocalIds.Contains(id);
		}
		
		/// <summary>
		/// Returns the first incident edge of endVertex, or the second one if the first is
		/// dummyEdge. It assumes at least two incident edges.
		/// </summary>
		private Edge getAnotherIncidentEdge(Edge dummyEdge, Vertex endVertex)
		{
			IList listToTraverse = myGraph.getIncidentEdges(endVertex.Id);
			Edge result = (Edge) listToTraverse[0];
			if (result.Id.CompareTo(dummyEdge.Id) == 0)
			{
				result = (Edge) listToTraverse[1];
			}
			return result;
		}
		
		/// <summary>
		/// Turns n points into n-1 consecutive segments: for p0, p1, p2 the result is (p0,p1) and
		/// (p1,p2). Zero or one point gives an empty list.
		/// </summary>
		private ArrayList getLineSegments(ArrayList points)
		{
			ArrayList result = new ArrayList();
			int pointsNumber = points.Count;
			if (pointsNumber <= 1)
				return result;
			Point begin = (Point) points[0];
			Point end;
			for (int i = 1; i < pointsNumber; i++)
			{
				end = (Point) points[i];
				result.Add(myGraphElementFactory.createEdgeSegmentLine(begin, end));
				begin = end;
			}
			return result;
		}
		
		public virtual Edge getEdge(GraphElementId edgeId)
		{
			return myGraph.getEdge(edgeId);
		}
		
		public virtual Vertex getVertex(GraphElementId vertexId)
		{
			return myGraph.getVertex(vertexId);
		}
		
		/// <summary>
		/// Wraps any edge enumerator so that edges whose SEdgeInfo is marked Ignored, such as
		/// loops, are skipped.
		/// </summary>
		public virtual IEnumerator getEdges(IEnumerator internalIterator)
		{
			return new UnignoredEdgeIterator(internalIterator);
		}
		
        /// <summary>
        /// MoveNext advances the wrapped enumerator to the next unignored edge and buffers it.
        /// Current hands that edge out and clears the buffer, so a second read of Current returns
        /// null. Reset does nothing.
        /// </summary>
        class UnignoredEdgeIterator : IEnumerator
        {
            public UnignoredEdgeIterator(System.Collections.IEnumerator internalIterator)
            {
                InitBlock(internalIterator);
            }
            private void  InitBlock(System.Collections.IEnumerator internalIterator)
            {
                this.internalIterator = internalIterator;
                myInternalIterator = internalIterator;
            }
            public virtual object Current
            {
                get
                {
                    object result = buffer;
                    buffer = null;
                    return result;
                }

            }

            public virtual bool MoveNext()
            {
                shiftIgnored();
                return (buffer != null);
            }

            private System.Collections.IEnumerator internalIterator;
            private System.Collections.IEnumerator myInternalIterator;
            private System.Object buffer = null;
            
            private void shiftIgnored()
            {
                while (myInternalIterator.MoveNext())
                {
                    Object edge = myInternalIterator.Current;
                    // Every edge seen must carry an SEdgeInfo in Data; any other Data type fails
                    // the cast.
                    SEdgeInfo edgeInfo = (SEdgeInfo) ((Edge) edge).Data;
                    if (!edgeInfo.Ignored)
                    {
                        buffer = edge;
                        return ;
                    }
                }
            }
            
            public virtual void Reset()
            {
            }
        }
		
		
		/// <summary>
		/// All unignored edges of the internal graph, including dummy chain edges.
		/// </summary>
		public virtual IEnumerator getEdges()
		{
			return getEdges(myGraph.edges().GetEnumerator());
		}
		
		/// <summary>
		/// Unignored edges touching the vertex; loops on it are skipped.
		/// </summary>
		public virtual IEnumerator getIncidentEdges(GraphElementId vertexId)
		{
			return getEdges(myGraph.getIncidentEdges(vertexId).GetEnumerator());
		}

		/// <summary>
		/// Dummy and bend edges share their parent's SEdgeInfo, so this resolves any chain edge to
		/// the id of the source edge it was split from.
		/// </summary>
		private GraphElementId getEdgeNativeId(Edge curEdge)
        {
            return ((SEdgeInfo)curEdge.Data).NativeGraphEdge.Id;
        }
		
		/// <summary>
		/// A missing edge, or one without SEdgeInfo, is reported as ignored.
		/// </summary>
		public virtual bool edgeIsIgnored(GraphElementId edgeId)
		{
			Graph graph = myGraph;
			Edge edge = graph.getEdge(edgeId);
			if (edge == null)
				return true;
			SEdgeInfo edgeInfo = (SEdgeInfo) edge.Data;
			if (edgeInfo == null)
				return true;
			return edgeInfo.Ignored;
		}
		
		/// <summary>
		/// Records the layer in the vertex info and appends the vertex to the list for its
		/// component and layer, creating maps on demand, then widens the global layer bounds. An
		/// unknown id returns silently. The vertex's CCId must already be set, because it keys the
		/// lookup. A vertex is not removed from any list it was added to earlier.
		/// </summary>
		public virtual void setLayerNoToVertex(GraphElementId vertexId, int layerNo)
		{
			Graph graph = myGraph;
			Vertex vertex = graph.getVertex(vertexId);
			if (vertex == null)
				return ;
			SVertexInfo vertexInfo = (SVertexInfo) vertex.Data;
			vertexInfo.LayerNo = layerNo;
			int newLayer = layerNo;
			GraphElementId ccId = vertexInfo.CCId;
			SortedList layeredVertices = (SortedList) myLayeredVertexCollection[ccId];
			if (layeredVertices == null)
			{
				layeredVertices = new SortedList();
				myLayeredVertexCollection[ccId] = layeredVertices;
			}
			ArrayList verticesForLayer = (ArrayList) layeredVertices[newLayer];
			if (verticesForLayer == null)
			{
				verticesForLayer = new ArrayList();
				layeredVertices[newLayer] = verticesForLayer;
			}
			verticesForLayer.Add(vertex);
			
			if (layerNo < myMinLayerNo)
			{
				myMinLayerNo = layerNo;
			}
			if (layerNo > myMaxLayerNo)
			{
				myMaxLayerNo = layerNo;
			}
		}
		
		/// <summary>
		/// Returns -1 for an unknown vertex.
		/// </summary>
		public virtual int getVertexLayerNo(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return - 1;
			else
				return info.LayerNo;
		}
		
		/// <summary>
		/// An unknown vertex counts as not dummy.
		/// </summary>
		public virtual bool vertexIsDummy(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return false;
			else
				return info.Dummy;
		}
		
		/// <summary>
		/// Returns -1 for an unknown vertex; the setter below ignores unknown ids.
		/// </summary>
		public virtual int getVertexRelativePosition(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return - 1;
			else
				return info.RelativePosition;
		}
		
		public virtual void setVertexRelativePosition(GraphElementId vertexId, int relatedPosition)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info != null)
			{
				info.RelativePosition = relatedPosition;
			}
		}
		
		/// <summary>
		/// Returns -1 for an unknown vertex; the setter ignores unknown ids.
		/// </summary>
		public virtual double getVertexWeight(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return - 1;
			else
				return info.Weight;
		}
		
		public virtual void setVertexWeight(GraphElementId vertexId, double weight)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info != null)
			{
				info.Weight = weight;
			}
		}
		
		/// <summary>
		/// Returns null for an unknown vertex.
		/// </summary>
		public virtual GraphElementId getVertexCCId(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return null;
			else
				return info.CCId;
		}

        /// <summary>
        /// Unknown vertices yield SVertexInfo.BAD_COORDINATE, as does getVertexY; the setters
        /// ignore unknown ids.
        /// </summary>
        public virtual int getVertexX(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return SVertexInfo.BAD_COORDINATE;
			else
				return info.X;
		}
		
		public virtual void setVertexX(GraphElementId vertexId, int x)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info != null)
			{
				info.X = x;
			}
		}
		
		public virtual int getVertexY(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return SVertexInfo.BAD_COORDINATE;
			else
				return info.Y;
		}
		
		public virtual void setVertexY(GraphElementId vertexId, int y)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info != null)
			{
				info.Y = y;
			}
		}
		
		/// <summary>
		/// The distance getters return 0 for an unknown vertex, so it adds nothing to the extent
		/// sums in createDummyPair and getEdgeBounds.
		/// </summary>
		public virtual int getVertexXDistance(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return 0;
			else
				return info.XDistance;
		}
		
		public virtual int getVertexLDistance(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return 0;
			else
				return info.LDistance;
		}
		
		public virtual int getVertexTDistance(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return 0;
			else
				return info.TDistance;
		}
		
		public virtual int getVertexRDistance(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return 0;
			else
				return info.RDistance;
		}
		
		public virtual int getVertexBDistance(GraphElementId vertexId)
		{
			SVertexInfo info = getVertexInfo(vertexId);
			if (info == null)
				return 0;
			else
				return info.BDistance;
		}

        /// <summary>
        /// Null when the vertex is absent; otherwise Data is cast to SVertexInfo.
        /// </summary>
        private SVertexInfo getVertexInfo(GraphElementId vertexId)
		{
			Vertex vertex = myGraph.getVertex(vertexId);
			if (vertex == null)
				return null;
			return (SVertexInfo) vertex.Data;
		}
		
		/// <summary>
		/// Gets a forest from the topology manager, recomputes components, then records each entry
		/// vertex as the root of the component named by its CCId. A later entry in the same
		/// component replaces an earlier one in myRoots.
		/// </summary>
		public virtual Forest getLayeringForest(bool directiveToInverseHierarchy)
		{
			Forest forest = UtilManager.TopolotyManager.getSpanningHierarchicalForest(myGraph, directiveToInverseHierarchy); // in this forest all nodes already are layered, and all edges are direct
			findConnectedComponents();
			IEnumerator iterator = forest.EntryVerticesIds;
			while (iterator.MoveNext())
			{
				Vertex root = myGraph.getVertex((GraphElementId) iterator.Current);
				myRoots[((SVertexInfo) root.Data).CCId] = root;
			}
			return forest;
		}
		
		/// <summary>
		/// Shifts each component's layers down so its first layer lands on myMinLayerNo and empty
		/// layers in between are removed. The shift starts at myMinLayerNo - firstLayer and drops
		/// by one per empty layer. Example with min 0 and layers 2, 3, 5: shift -2 moves 2 to 0 and
		/// 3 to 1; layer 4 is empty, so the shift becomes -3 and 5 moves to 2. Only LayerNo in the
		/// infos and the list keys change; myMinLayerNo stays.
		/// </summary>
		public virtual void  compressComponents()
		{
			SortedList components = ConnectedComponents;
			IEnumerator ccIterator = components.Keys.GetEnumerator();
			int realMaxLayerNo = System.Int32.MinValue;
			while (ccIterator.MoveNext())
			{
				bool ccMaxLayerNoIsRealized = false;
				GraphElementId ccId = (GraphElementId) ccIterator.Current;
				SortedList ccLayers = (SortedList) myLayeredVertexCollection[ccId];
				// Components with no layered vertices are skipped and contribute nothing to the
				// new maximum.
				if (ccLayers == null)
				{
					continue;
				}
				int firstLayer = (int)ccLayers.GetKey(0);
				int lastLayer = (int) ccLayers.GetKey(ccLayers.Count - 1);
				
				// firstLayer is never below myMinLayerNo, so the shift is zero or negative and
				// each target key is lower than every key still to be visited.
				int compressShift = myMinLayerNo - firstLayer;
				for (int curLayerNo = firstLayer; curLayerNo <= lastLayer; curLayerNo++)
				{
					ArrayList curLayer = (ArrayList) ccLayers[curLayerNo];
					if (curLayer == null || curLayer.Count == 0)
					{
						compressShift--;
						continue;
					}
					if (compressShift == 0)
						continue;
					
					int newLayerNo = curLayerNo + compressShift;
					for (int curPos = 0; curPos < curLayer.Count; curPos++)
					{
						SVertexInfo vertexInfo = (SVertexInfo) ((Vertex) curLayer[curPos]).Data;
						vertexInfo.LayerNo = newLayerNo;
						realMaxLayerNo = System.Math.Max(realMaxLayerNo, newLayerNo);
						ccMaxLayerNoIsRealized = true;
					}
					ccLayers[newLayerNo] = curLayer;
					ccLayers.Remove(curLayerNo);
				}
				// A component that needed no shift keeps its last layer, which still counts toward
				// the maximum.
				if (!ccMaxLayerNoIsRealized)
				{
					realMaxLayerNo = System.Math.Max(realMaxLayerNo, lastLayer);
				}
			}
			// If no component had layers, the maximum becomes Int32.MinValue.
			myMaxLayerNo = realMaxLayerNo;
		}
		
		/// <summary>
		/// Replaces each listed edge by a chain with one dummy vertex per intermediate layer, in
		/// either direction. For layers 1 to 4, dummies go on 2 and 3 and a final edge joins the
		/// layer-3 dummy to the end. For adjacent layers no dummy is made and the final edge joins
		/// the two ends directly. The original edge is deleted after the chain is in place.
		/// </summary>
		public virtual void restructureEdges(ArrayList restructuredEdges)
		{
			IEnumerator edgesToRestructure = restructuredEdges.GetEnumerator();
			while (edgesToRestructure.MoveNext())
			{
                com.tormera.modules.nlayout.graph.Edge currentEdge = (com.tormera.modules.nlayout.graph.Edge)edgesToRestructure.Current;
                
                com.tormera.modules.nlayout.graph.Vertex firstVertex = (com.tormera.modules.nlayout.graph.Vertex) currentEdge.getStart();
                com.tormera.modules.nlayout.graph.Vertex secondVertex = (com.tormera.modules.nlayout.graph.Vertex) currentEdge.getEnd();
				int startEdgeLayerNo = getVertexInfo(firstVertex.Id).LayerNo;
				int endEdgeLayerNo = getVertexInfo(secondVertex.Id).LayerNo;
				com.tormera.modules.nlayout.graph.Vertex dummyVertex = firstVertex;
				if (startEdgeLayerNo < endEdgeLayerNo)
				{
					for (int i = startEdgeLayerNo + 1; i < endEdgeLayerNo; i++)
					{
						dummyVertex = createDummyPair(i, dummyVertex, currentEdge);
					}
				}
				else
					if (startEdgeLayerNo > endEdgeLayerNo)
					{
						for (int i = startEdgeLayerNo - 1; i > endEdgeLayerNo; i--)
						{
							dummyVertex = createDummyPair(i, dummyVertex, currentEdge);
						}
					}
					else
					{
						// A same-layer edge is routed through one dummy on the layer above (start
						// layer minus one), then back to the end vertex.
						dummyVertex = createDummyPair(startEdgeLayerNo - 1, dummyVertex, currentEdge);
					}
				Edge finalEdge = myGraphElementFactory.createEdge(myGraphIdGenerator.GrayId, dummyVertex, secondVertex, currentEdge.getDescriptor().Constraints.Copy, null);
                finalEdge.scan(currentEdge);
                // The final edge goes into the component of its start, which for adjacent layers
                // is the original start vertex.
                SGraphSubset subGraph = (SGraphSubset)ConnectedComponents[getVertexCCId(dummyVertex.Id)];
                subGraph.addEdge(finalEdge);
				myGraph.addEdge(finalEdge);
                myLocalIds.Add(finalEdge.Id);
				
				
				myGraph.deleteStar(currentEdge.Id, null);
			}
		}
		
		/// <summary>
		/// Measures the widest vertex already on the target layer of the same component: T+B
		/// distances when ourHierarchyDirection is set, otherwise L+R. That width becomes the
		/// dummy's size along that axis. Layer widths 40 and 60 give a dummy 60 along that axis and
		/// 0 across it.
		/// </summary>
		private Vertex createDummyPair(int dummyVertexLayerNo, Vertex prevDummyVertex, Edge parentEdge)
		{
			GraphElementId ccId = getVertexCCId(prevDummyVertex.Id);
			ArrayList vertices = getVertexCollectionForLayer(ccId, dummyVertexLayerNo);
			int maxVertexWidth = 0;
			if (vertices != null)
			{
				for (int i = 0; i < vertices.Count; i++)
				{
					Vertex upVertex = (Vertex) vertices[i];
					int vertexLength = (SugiyamaAlgorithm.ourHierarchyDirection)?(getVertexTDistance(upVertex.Id) + getVertexBDistance(upVertex.Id)):(getVertexRDistance(upVertex.Id) + getVertexLDistance(upVertex.Id));
					maxVertexWidth = System.Math.Max(maxVertexWidth, vertexLength);
				}
			}
			
			Vertex dummyVertex = myGraphElementFactory.createVertex(myGraphIdGenerator.GrayId);
			dummyVertex.getDescriptor().setPosition(DEFAULT_DUMMY_POSITION);
			if (SugiyamaAlgorithm.ourHierarchyDirection)
			{
				dummyVertex.getDescriptor().setSize(DEFAULT_DUMMY_SIZE.Width, maxVertexWidth);
			}
			else
			{
				dummyVertex.getDescriptor().setSize(maxVertexWidth, DEFAULT_DUMMY_SIZE.Height);
			}
			// CCId is set and the vertex is added to myGraph before setLayerNoToVertex, which
			// finds the vertex by id and keys by CCId; in the other order it would silently do
			// nothing.
			SVertexInfo dummyDescriptor = new SVertexInfo(true, dummyVertex.getDescriptor().Width, dummyVertex.getDescriptor().Height);
			dummyDescriptor.CCId = ccId;
			dummyVertex.Data = dummyDescriptor;
			myGraph.addVertex(dummyVertex);
			setLayerNoToVertex(dummyVertex.Id, dummyVertexLayerNo);
			
			SGraphSubset subGraph = (SGraphSubset) ConnectedComponents[ccId];
			subGraph.addVertex(dummyVertex);
			
			Edge dummyEdge = myGraphElementFactory.createEdge(myGraphIdGenerator.GrayId, prevDummyVertex, dummyVertex, parentEdge.getDescriptor().Constraints.Copy, null);
			
			// The dummy edge shares the parent's Data object, so its Ignored flag and native edge
			// are those of the parent.
			dummyEdge.Data = parentEdge.Data;
			dummyEdge.getDescriptor().readFrom(parentEdge.getDescriptor());
			
			myGraph.addEdge(dummyEdge);
			subGraph.addEdge(dummyEdge);
			myLocalIds.Add(dummyVertex.Id);
			myLocalIds.Add(dummyEdge.Id);
			
			return dummyVertex;
		}
		
		/// <summary>
		/// Null when the component has no layered vertices.
		/// </summary>
		public virtual SortedList getLayeredVertexCollectionForCC(GraphElementId ccId)
		{
			return (SortedList) myLayeredVertexCollection[ccId];
		}
		
		/// <summary>
		/// Null when either the component or the layer is unknown.
		/// </summary>
		public virtual ArrayList getVertexCollectionForLayer(GraphElementId ccId, int layerNo)
		{
			SortedList ccVertices = (SortedList) myLayeredVertexCollection[ccId];
			if (ccVertices == null)
				return null;
			return (ArrayList) ccVertices[layerNo]; // may be null
		}
		
		/// <summary>
		/// Returns incident vertices on layer layerNo-1; successors use layerNo+1. Neighbours are
		/// checked against the given layerNo, not the vertex's own, and edges are not filtered for
		/// Ignored.
		/// </summary>
		public virtual ArrayList getLayeredPredecessors(GraphElementId vertexId, int layerNo)
		{
			return getLayeredRelatives(vertexId, layerNo, 1);
		}
		
		public virtual ArrayList getLayeredSuccessors(GraphElementId vertexId, int layerNo)
		{
			return getLayeredRelatives(vertexId, layerNo, - 1);
		}

        /// <summary>
        /// distance is layerNo minus the neighbour's layer; a null neighbour list gives an empty
        /// result.
        /// </summary>
        private ArrayList getLayeredRelatives(GraphElementId vertexId, int layerNo, int distance)
		{
			ArrayList result = new ArrayList();
			Graph graph = myGraph;
			IList incidentVertices = graph.getIncidentVertices(vertexId);
			if (incidentVertices == null)
				return result; // no relatives here
			
			Vertex curVertex;
			int curVertexLayer;
            IEnumerator verticesIterator = incidentVertices.GetEnumerator();
            while (verticesIterator.MoveNext())
			{
				curVertex = (Vertex) verticesIterator.Current;
				curVertexLayer = ((SVertexInfo) curVertex.Data).LayerNo;
				if ((layerNo - curVertexLayer) == distance)
				{
					result.Add(curVertex);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Counts crossings between layerNo and layerNo+1 in one component's layer map.
		/// </summary>
		public virtual int calculateEdgeCrossings(int layerNo, GraphElementId ccId)
		{
			return calculateEdgeCrossings(layerNo, (SortedList) myLayeredVertexCollection[ccId]);
		}
		
		/// <summary>
		/// Gathers the unignored edges going up from each vertex on layerNo and orients each edge
		/// so its first position is the end on layerNo. A pair crosses when the orders on the two
		/// layers disagree. Edge a 0-to-2 and edge b 1-to-0 give (0-1)*(2-0) = -2, which is one
		/// crossing. A shared endpoint gives 0 and is not counted. Layers outside the bounds give
		/// 0.
		/// </summary>
		public virtual int calculateEdgeCrossings(int layerNo, SortedList layeredAndSortedVertices)
		{
			if (layerNo < myMinLayerNo || layerNo > myMaxLayerNo)
			{
				return 0;
			}
			
			int result = 0;
			ArrayList edges = new ArrayList();
			ArrayList vertices = (ArrayList) layeredAndSortedVertices[layerNo];
			if (vertices == null)
				return 0;
			for (int i = 0; i < vertices.Count; i++)
			{
				edges.AddRange(getEdgesToNextLayer(((Vertex) vertices[i]).Id, layerNo));
			}
			int edgesNO = edges.Count;
			for (int i = 0; i < edgesNO; i++)
			{
				Edge firstEdge = myGraph.getEdge((GraphElementId) edges[i]);
				GraphElementId firstEdgeStartId = firstEdge.getStart().Id;
				int firstEdgeStartVertexPos;
				int firstEdgeEndVertexPos;
				
				if (getVertexLayerNo(firstEdgeStartId) == layerNo)
				{
					firstEdgeStartVertexPos = getVertexRelativePosition(firstEdgeStartId);
					firstEdgeEndVertexPos = getVertexRelativePosition(firstEdge.getEnd().Id);
				}
				else
				{
					firstEdgeStartVertexPos = getVertexRelativePosition(firstEdge.getEnd().Id);
					firstEdgeEndVertexPos = getVertexRelativePosition(firstEdgeStartId);
				}
				for (int j = i + 1; j < edgesNO; j++)
				{
					Edge secondEdge = myGraph.getEdge((GraphElementId) edges[j]);
					GraphElementId secondEdgeStartId = secondEdge.getStart().Id;
					int secondEdgeStartVertexPos;
					int secondEdgeEndVertexPos;
					
					if (getVertexLayerNo(secondEdgeStartId) == layerNo)
					{
						secondEdgeStartVertexPos = getVertexRelativePosition(secondEdgeStartId);
						secondEdgeEndVertexPos = getVertexRelativePosition(secondEdge.getEnd().Id);
					}
					else
					{
						secondEdgeStartVertexPos = getVertexRelativePosition(secondEdge.getEnd().Id);
						secondEdgeEndVertexPos = getVertexRelativePosition(secondEdgeStartId);
					}
					
					if ((firstEdgeStartVertexPos - secondEdgeStartVertexPos) * (firstEdgeEndVertexPos - secondEdgeEndVertexPos) < 0)
						result++;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Sums from MinLayerNo to MaxLayerNo-1, so each adjacent layer pair is counted once; the
		/// top layer has no layer above it.
		/// </summary>
		public virtual int calculateEdgeCrossings(GraphElementId ccId)
		{
			int result = 0;
			for (int i = myMinLayerNo; i < myMaxLayerNo; i++)
			{
				result += calculateEdgeCrossings(i, ccId);
			}
			return result;
		}
		
		/// <summary>
		/// Ids of unignored incident edges whose other end is exactly one layer above layerNo.
		/// </summary>
		public virtual ArrayList getEdgesToNextLayer(GraphElementId vertexId, int layerNo)
		{
			return getEdgesToNeighbouringLayer(vertexId, layerNo, 1);
		}
		
		private ArrayList getEdgesToNeighbouringLayer(GraphElementId vertexId, int layerNo, int distance)
		{
			ArrayList result = new ArrayList();
			Graph graph = myGraph;
			IList incidentEdges = graph.getIncidentEdges(vertexId);
			Edge curEdge;
			Vertex curVertex;
			int curVertexLayer;
            IEnumerator edgesIterator = incidentEdges.GetEnumerator();
            while (edgesIterator.MoveNext())
			{
				curEdge = (Edge) edgesIterator.Current;
				if (edgeIsIgnored(curEdge.Id))
				{
					continue;
				}
				curVertex = (Vertex) curEdge.getAnotherEndPoint(vertexId);
				curVertexLayer = ((SVertexInfo) curVertex.Data).LayerNo;
				if ((curVertexLayer - layerNo) == distance)
				{
					result.Add(curEdge.Id);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Insertion sort by relative position into a new list; the input is untouched. Each vertex
		/// goes before the first strictly greater entry, so equal positions keep input order: [2,
		/// 0, 2, 1] becomes [0, 1, 2, 2] with the two 2s in original order. Quadratic in the count.
		/// </summary>
		public virtual ArrayList sortVerticesAccordingToRelativePosition(ArrayList vertices)
		{
			ArrayList result = new ArrayList();
			
			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex curVertex = (Vertex) vertices[i];
				int relPos = getVertexRelativePosition(curVertex.Id);
				int j;
				for (j = 0; j < result.Count; j++)
				{
					Vertex comparableVertex = (Vertex) result[j];
					int comparableVertexRelPos = getVertexRelativePosition(comparableVertex.Id);
					if (comparableVertexRelPos > relPos)
					{
						result.Insert(j, curVertex);
						break;
					}
				}
				if (j == result.Count)
				{
					result.Add(curVertex);
				}
			}
			
			return result;
		}

        /// <summary>
        /// Copies every vertex's RealPosition from its info into its descriptor, dummies included.
        /// </summary>
        public virtual void setAbsoluteVertexCoordinates()
		{
			IEnumerator verticesIterator = myGraph.verticesIds().GetEnumerator();
			while (verticesIterator.MoveNext())
			{
				Vertex curVertex = myGraph.getVertex((GraphElementId) verticesIterator.Current);
                SVertexInfo vertexInfo = (SVertexInfo) curVertex.Data;
                curVertex.getDescriptor().setPosition(vertexInfo.RealPosition);

			}
		}
		
		/// <summary>
		/// Two passes over the edge ids: loops in the first, all other edges in the second.
		/// </summary>
		public virtual void calculateDefaultEdgeBodies()
		{
			IEnumerator edgesIterator = myGraph.edgesIds().GetEnumerator();
			Edge curEdge;
            // first setting loops ensures them to be the furthest from the main diagram
			while (edgesIterator.MoveNext())
			{
                curEdge = myGraph.getEdge( (GraphElementId)edgesIterator.Current);
				if (curEdge.Loop)
				{
					curEdge.calculateDefaultBody();
				}
			}
			edgesIterator = myGraph.edgesIds().GetEnumerator();
			while (edgesIterator.MoveNext())
			{
                curEdge = myGraph.getEdge( (GraphElementId) edgesIterator.Current);
				if (!curEdge.Loop)
				{
					curEdge.calculateDefaultBody();
				}
			}

		}
		
		/**
		* return an array of two vertex collections: those crossed near the start layer and those near the end layer.
		*/
		public virtual System.Collections.ArrayList[] getIntersectedVertices(Edge edge)
		{
			ArrayList[] result = new ArrayList[2];
			ArrayList startLayerVertices = new ArrayList();
			ArrayList endLayerVertices = new ArrayList();
			
			// The component is taken from the start vertex's info.
			GraphElementId edgeCCId = ((SVertexInfo) edge.getStart().Data).CCId;
			GraphElementId edgeStartId = edge.getStart().Id;
			GraphElementId edgeEndId = edge.getEnd().Id;
			int edgeStartLayerNo = getVertexLayerNo(edgeStartId);
			int edgeEndLayerNo = getVertexLayerNo(edgeEndId);
			
			// Candidates are first filtered by whether their X falls within this horizontal span,
			// before the exact body test.
			LineSegment edgeCoords = getEdgeBounds(edge);
			
			ArrayList startLayerVertexCollection = getVertexCollectionForLayer(edgeCCId, edgeStartLayerNo);
			ArrayList endLayerVertexCollection = getVertexCollectionForLayer(edgeCCId, edgeEndLayerNo);
			Vertex curVertex;
            IEnumerator startVertexIterator = startLayerVertexCollection.GetEnumerator();
			// One rectangle is reused for all candidates and refilled by getBoundsTo each time.
			Rectangle bounds = Rectangle.Empty;
			while (startVertexIterator.MoveNext())
			{
				curVertex = (Vertex) startVertexIterator.Current;
				// Dummies and the edge's own endpoint on this layer are never reported.
				if (vertexIsDummy(curVertex.Id) || !edgeCoords.segmentContainsPoint(getVertexX(curVertex.Id)) || curVertex.Id.CompareTo(edgeStartId) == 0)
				{
					continue;
				}
                bounds = curVertex.getBoundsTo(bounds);
                if (edge.Body.intersectsWithRectangle(bounds))
				{
					startLayerVertices.Add(curVertex);
				}
			}
            IEnumerator endlVertexIterator = endLayerVertexCollection.GetEnumerator();
			while (endlVertexIterator.MoveNext())
			{
				curVertex = (Vertex) endlVertexIterator.Current;
				if (vertexIsDummy(curVertex.Id) || !edgeCoords.segmentContainsPoint(getVertexX(curVertex.Id)) || curVertex.Id.CompareTo(edgeEndId) == 0)
				{
					continue;
				}
                bounds = curVertex.getBoundsTo(bounds);
                if (edge.Body.intersectsWithRectangle(bounds))
				{
					endLayerVertices.Add(curVertex);
				}
			}
			result[0] = startLayerVertices;
			result[1] = endLayerVertices;
			return result;
		}
		
		/// <summary>
		/// Span from the left endpoint's X minus its XDistance to the right endpoint's X plus its
		/// XDistance. Start X 100 with distance 10 and end X 40 with distance 5 gives 35 to 110.
		/// </summary>
		private LineSegment getEdgeBounds(Edge edge)
		{
			GraphElementId startID = edge.getStart().Id;
			GraphElementId endID = edge.getEnd().Id;
			int edgeStartX = getVertexX(startID);
			int edgeEndX = getVertexX(endID);
			int edgeStartDistance = getVertexXDistance(startID);
			int edgeEndDistance = getVertexXDistance(endID);
			
			LineSegment result = null;
			if (edgeStartX < edgeEndX)
			{
				result = new LineSegment(edgeStartX - edgeStartDistance, edgeEndX + edgeEndDistance);
			}
			else
			{
				result = new LineSegment(edgeEndX - edgeEndDistance, edgeStartX + edgeStartDistance);
			}
			return result;
		}
		
		/// <summary>
		/// Replaces the edge with start, first bend, second bend, end, through two zero-size dummy
		/// vertices placed at the given points, all in component ccId, which must be a key of
		/// ConnectedComponents. The bend vertices are not given a layer and do not enter the layer
		/// lists. Bodies are computed at once, then the original edge is deleted.
		/// </summary>
		public virtual void bendEdge(Edge edge, Point firstBend, Point secondBend, GraphElementId ccId)
		{
			System.Object edgeInfo = null;
			// A local edge passes on its existing info, so the new pieces still resolve to the
			// original native edge. Otherwise a new SEdgeInfo wraps this edge itself.
			if (idIsLocal(edge.Id))
			{
				edgeInfo = edge.Data;
			}
			else
			{
				edgeInfo = new SEdgeInfo(edge);
			}
			SVertexInfo vertexInfo = new SVertexInfo(true, DEFAULT_DUMMY_SIZE.Width, DEFAULT_DUMMY_SIZE.Height);
			vertexInfo.X = firstBend.X;
			vertexInfo.Y = firstBend.Y;
			vertexInfo.CCId = ccId;
			
			Vertex firstVertex = myGraphElementFactory.createVertex(myGraphIdGenerator.GrayId);
			firstVertex.getDescriptor().setPosition(firstBend);
			firstVertex.getDescriptor().setSize(DEFAULT_DUMMY_SIZE);
			firstVertex.Data = vertexInfo;
			SGraphSubset subGraph = (SGraphSubset) ConnectedComponents[ccId];
			subGraph.addVertex(firstVertex);
			myGraph.addVertex(firstVertex);
			myLocalIds.Add(firstVertex.Id);

            vertexInfo = new SVertexInfo(true, DEFAULT_DUMMY_SIZE.Width, DEFAULT_DUMMY_SIZE.Height);
            vertexInfo.X = secondBend.X;
            vertexInfo.Y = secondBend.Y;
			vertexInfo.CCId = ccId;
			Vertex secondVertex = myGraphElementFactory.createVertex(myGraphIdGenerator.GrayId);
			secondVertex.getDescriptor().setPosition(secondBend);
			secondVertex.getDescriptor().setSize(DEFAULT_DUMMY_SIZE);
			secondVertex.Data = vertexInfo;
			subGraph.addVertex(secondVertex);
			myGraph.addVertex(secondVertex);
			myLocalIds.Add(secondVertex.Id);
			
			Edge startEdge = myGraphElementFactory.createEdge(myGraphIdGenerator.GrayId, edge.getStart(), firstVertex, edge.getDescriptor().Constraints.Copy, null);
			startEdge.Data = edgeInfo;
			myGraph.addEdge(startEdge);
			startEdge.calculateDefaultBody();
			myLocalIds.Add(startEdge.Id);
			subGraph.addEdge(startEdge);
			
			Edge middleEdge = myGraphElementFactory.createEdge(myGraphIdGenerator.GrayId, firstVertex, secondVertex, edge.getDescriptor().Constraints.Copy, null);
			middleEdge.Data = edgeInfo;
			myGraph.addEdge(middleEdge);
			middleEdge.calculateDefaultBody();
			myLocalIds.Add(middleEdge.Id);
			subGraph.addEdge(middleEdge);
			
			Edge endEdge = myGraphElementFactory.createEdge(myGraphIdGenerator.GrayId, secondVertex, edge.getEnd(), edge.getDescriptor().Constraints.Copy, null);
			endEdge.Data = edgeInfo;
			myGraph.addEdge(endEdge);
			endEdge.calculateDefaultBody();
			myLocalIds.Add(endEdge.Id);
			subGraph.addEdge(endEdge);
			
			myGraph.deleteStar(edge.Id, null);
		}
		
		/// <summary>
		/// Builds mySortedCCs in descending order of vertex count by insertion, keeping cardinals
		/// as a parallel list of counts. Each component goes before the first strictly smaller
		/// count, so ties keep key order: counts 3, 5, 3 give 5, 3, 3.
		/// </summary>
		private void  sortCCsByCardinality()
		{
			mySortedCCs = new ArrayList();
			ArrayList cardinals = new ArrayList();
			IEnumerator ccIterator = ConnectedComponents.Keys.GetEnumerator();
			while (ccIterator.MoveNext())
			{
				SGraphSubset currentCC = (SGraphSubset) myCCs[ccIterator.Current];
				int ccCardinality = currentCC.VerticesAmount;
				int i = 0;
				for (; i < cardinals.Count; i++)
				{
					if (((System.Int32) cardinals[i]) < ccCardinality)
					{
						break;
					}
				}
				if (i == cardinals.Count)
				{
					cardinals.Add(ccCardinality);
					mySortedCCs.Add(currentCC);
				}
				else
				{
					cardinals.Insert(i, ccCardinality);
					mySortedCCs.Insert(i, currentCC);
				}
			}
		}
		
		/// <summary>
		/// Marks every vertex and edge id as unvisited in one SortedList. Then it walks from each
		/// root given by the topology manager, filling a new SGraphSubset with a fresh gray id and
		/// storing it under that id.
		/// </summary>
		private void  findConnectedComponents()
		{
			myCCs = new SortedList();
			
			// Vertex and edge ids share one key space here, so they must be comparable with each
			// other.
			SortedList traversedElements = new SortedList(); // contains Boolean and graph elements ids
			IEnumerator traversingVerticesIterator = myGraph.verticesIds().GetEnumerator();
			while (traversingVerticesIterator.MoveNext())
			{
				traversedElements[traversingVerticesIterator.Current] = false;
			}
			
			IEnumerator traversingEdgesIterator = myGraph.edgesIds().GetEnumerator();
			while (traversingEdgesIterator.MoveNext())
			{
				traversedElements[traversingEdgesIterator.Current] = false;
			}
			
			IList roots = UtilManager.TopolotyManager.getConnectedComponentsRoots(myGraph);
			IEnumerator rootVerticesIterator = roots.GetEnumerator();
			while (rootVerticesIterator.MoveNext())
			{
				Vertex rootVertex = myGraph.getVertex((GraphElementId) rootVerticesIterator.Current);
				SGraphSubset connectedComponent = new SGraphSubset(myGraphIdGenerator.GrayId);
				attachToComponent(rootVertex, connectedComponent, traversedElements); // connectedComponent accumulates the edges and vertices of the component
				myCCs[connectedComponent.Id] = connectedComponent;
			}
			
			// here is no "rest" of the graph
		}
		
		/// <summary>
		/// Recursive depth-first walk. A vertex is taken once, and each incident edge is added the
		/// first time either of its ends is visited. Recursion depth grows with path length in the
		/// component.
		/// </summary>
		private void attachToComponent(Vertex curVertex, SGraphSubset component, SortedList traversedElements)
		{
			GraphElementId vertexId = curVertex.Id;
			if ((bool) traversedElements[vertexId])
				return ; // vertex is already traversed
			
			component.addVertex(curVertex);
			traversedElements[vertexId] = true;
			IList incidetnEdges = myGraph.getIncidentEdges(vertexId);
			Edge curEdge;
			IEnumerator incidentEdgesIterator = incidetnEdges.GetEnumerator();
			while (incidentEdgesIterator.MoveNext())
			{
				curEdge = (Edge) incidentEdgesIterator.Current;
				if (!((bool) traversedElements[curEdge.Id]))
				{
					component.addEdge(curEdge);
					traversedElements[curEdge.Id] = true;
				}
            }
			
			
            IList incidentVertices = myGraph.getIncidentVertices(vertexId);
            IEnumerator incidentVerticesIterator = incidentVertices.GetEnumerator();
            while (incidentVerticesIterator.MoveNext())
                attachToComponent((Vertex) incidentVerticesIterator.Current, component, traversedElements);
        }
		
		/// <summary>
		/// Collects each component's Bounds under its id, computing components first if needed.
		/// </summary>
		public virtual SortedList calculateCCsBounds()
		{
			SortedList ccsBoundings = new SortedList();
			IEnumerator ccsIterator = ConnectedComponents.Keys.GetEnumerator();
			while (ccsIterator.MoveNext())
			{
				GraphElementId ccId = (GraphElementId) ccsIterator.Current;
				Rectangle bounds = ((SGraphSubset) myCCs[ccId]).Bounds;
				ccsBoundings[ccId] = bounds;
			}
			return ccsBoundings;
		}
		
		/// <summary>
		/// For a subset, kind 1 fetches vertices; for a graph, a direct lookup.
		/// </summary>
		private Vertex getVertexFromGraph(GraphElementId id)
		{
			if (!myExternalDataIsGraph)
			{
				GraphSubset subset = (GraphSubset) myExternalGraphElements;
				return (Vertex) subset.getGraphElement(id, 1);
			}
			else
			{
				return ((Graph) myExternalGraphElements).getVertex(id);
			}
		}
		
		/// <summary>
		/// For a subset, kind 2 fetches edges. The export calls this with native ids, which belong
		/// to the source.
		/// </summary>
		private Edge getSimpleEdgeFromGraph(GraphElementId id)
		{
			if (!myExternalDataIsGraph)
			{
				GraphSubset subset = (GraphSubset) myExternalGraphElements;
				return (Edge) subset.getGraphElement(id, 2);
			}
			else
			{
				return ((Graph) myExternalGraphElements).getEdge(id);
			}
		}
		
		/// <summary>
		/// Dumps the internal graph, each vertex's info, each edge's info and body, then every
		/// component. It reads myCCs directly rather than through ConnectedComponents, so
		/// components must have been computed first.
		/// </summary>
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("SGraph: internalgraph =\n");
			sb.Append(myGraph.ToString());
			sb.Append("\n\tAdditionalInformation: Vertices info\n");
            
            IEnumerator verticesIterator = myGraph.verticesIds().GetEnumerator();
			SVertexInfo info;
			GraphElementId nodeId;
			while (verticesIterator.MoveNext())
			{
				nodeId = (GraphElementId) verticesIterator.Current;
                Vertex vertex = myGraph.getVertex(nodeId);
				info = (SVertexInfo) vertex.Data;
				sb.Append("\tvertId = ");
				sb.Append(nodeId);
				sb.Append("; info = ");
				sb.Append(info);
			}
			sb.Append("\n\tAdditionalInformation: Edges info\n");
			
			IEnumerator edgesIterator = myGraph.edgesIds().GetEnumerator();
			SEdgeInfo edgeInfo;
            while (edgesIterator.MoveNext())
			{
				nodeId = (GraphElementId) edgesIterator.Current;
                Edge edge = myGraph.getEdge(nodeId);
				edgeInfo = (SEdgeInfo) edge.Data;
				sb.Append("\tedgeId = ");
				sb.Append(nodeId);
				sb.Append("; info = ");
				sb.Append(edgeInfo);
				sb.Append("; body = ");
				sb.Append(myGraph.getEdge(nodeId).Body);
				sb.Append("\n");
			}
			sb.Append("\n\tconnected components\n");
			
			IEnumerator ccsVerticesIterator = myCCs.Keys.GetEnumerator();
			while (ccsVerticesIterator.MoveNext())
			{
				sb.Append(myCCs[ccsVerticesIterator.Current]);
			}
			return sb.ToString();
		}
	}
}
