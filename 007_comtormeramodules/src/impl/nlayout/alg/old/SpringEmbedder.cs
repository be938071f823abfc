/*
 * Lays out a graph by force simulation. Each connected component, or one given subset treated as a
 * single component, first has its vertices scattered at random. It is then relaxed over repeated
 * rounds: every vertex sums a logarithmic spring force from its edge neighbours and an
 * inverse-square push from every other vertex, then moves by that sum times the movement factor.
 * Finally brush packs the components' bounding boxes apart, shifts the components that moved and
 * rebuilds their edge bodies. prepareData fills the per-component arrays, so it must run before
 * actMyDearSpringEmbedder and brush; clear empties the two shared scratch lists afterwards.
 */
namespace com.tormera.modules.impl.nlayout.alg.old
{
	
        using System;
        using System.Collections;
	using geometry = com.tormera.modules.nlayout.geometry;
	using adjustment = com.tormera.modules.nlayout.adjustment;
	using algorithm = com.tormera.modules.nlayout.algorithm;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElementFactory = com.tormera.modules.nlayout.graph.GraphElementFactory;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using GraphUtil = com.tormera.modules.nlayout.graph.GraphUtil;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	using TopologyManager = com.tormera.modules.nlayout.graph.TopologyManager;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using IdGenerator = com.tormera.modules.nlayout.identification.IdGenerator;
	using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;
	
	/// <summary> Implementation of Eades' custom spring-embedder algorithm.
	/// 
	/// <p/>
	/// See P. Eades, A Heuristic for Graph Drawing, Congressus Numerantium
	/// 42, 1984.
	/// </summary>
	public class SpringEmbedder:algorithm.Algorithm
	{
		
		public const sbyte SIMPLE = 0;
		public const sbyte FRUCHTERMAN_RIENGOLD = 1;
		
		/// <summary>
		/// Chooses which routine calculateForce runs; the default value 0 is SIMPLE.
		/// </summary>
		private sbyte myKindOfSpring;
		
		/// <summary>
		/// Holds one GraphSubset per component, and the arrays below are indexed by the same
		/// component number.
		/// </summary>
		private IList myCCs;
		private IList[] myEdges;
		private IList[] myVertices;
		
		/// <summary>
		/// Target edge length per component: the average over its edges of half of each end
		/// vertex's diagonal plus the default length.
		/// </summary>
		internal int[] myMidCCEdgeLength;
		
		private const int myDefaultEdgeLength = 100;
		
		/// <summary>
		/// These defaults match the fallbacks in scanUserEditedParameter and the DefaultValue
		/// settings in SpringEmbedderPropertyProvider.
		/// </summary>
		private double myRepulsionConstant = 3.0;
		private double myMovementFactor = 10.5;

		// Placement tightness parameter 
		private double myVisibleAreaProportion = 1.0;

		/// <summary>
		/// Scratch lists reused by every calculateSimpleForce call: index 0 collects non-neighbours
		/// and index 1 collects neighbours. Both must be empty on entry, so that method clears them
		/// before it returns.
		/// </summary>
		private System.Collections.ArrayList[] myAuxLists = new System.Collections.ArrayList[]{new System.Collections.ArrayList(), new System.Collections.ArrayList()};

		/// <summary> Constructor.</summary>
		public SpringEmbedder()
		{
		}
		
		/// <summary> This function is required by the algorithm interface.
		/// Fills all possible information in response.  
		/// </summary>
		public virtual bool doLayout(algorithm.ManagerRequest request, algorithm.ManagerResponse response)
		{
			// Returns false without changing anything when either argument is missing.
			if (request == null || response == null)
				return false;
			// The finally block runs clear even if the layout throws, so the scratch lists never
			// carry leftovers into the next request.
			try
			{
				Graph graph = request.Graph;
				// Options are read first so the simulation uses the user's constants. A value that
				// fails to parse keeps whatever this instance held before, which may come from an
				// earlier request.
				scanUserEditedParameter(request.PropertyManager);
				// Stored for brush, which passes it to packBoxes to shape the overall packing.
				myVisibleAreaProportion = request.VisibleAreaProportion;
				bool result = doLayout(graph);
				// The graph is laid out in place, and the same object is handed back.
				response.Graph = graph;
				return result;
			}
			finally
			{
				clear();
			}
		}
		
		private void  scanUserEditedParameter(adjustment.PropertyManager propertyManager)
		{
			if (propertyManager == null)
				return ;
			
			// The default string comes from concatenating 3.0, and Double.Parse turns it back into
			// the same number.
			String repulsionString = propertyManager.getValue("option.layout.spring.repulstion", "" + 3.0);
			try
			{
				myRepulsionConstant = Double.Parse(repulsionString);
			}
			catch (System.FormatException)
			{
			}
			
			String movementString = propertyManager.getValue("option.layout.spring.movement", "" + 10.5);
			try
			{
				myMovementFactor = Double.Parse(movementString);
			}
			catch (System.FormatException)
			{
			}
			
			// The kind is matched by exact, case-sensitive string comparison.
			String kindString = propertyManager.getValue("option.layout.spring.kind", Constants.KIND_OF_SPRING_DF);
			
			if ("Simple".Equals(kindString))
			{
				myKindOfSpring = SIMPLE;
			}
			else if ("FR".Equals(kindString))
			{
				myKindOfSpring = SIMPLE;
			}
			else
			{
				myKindOfSpring = SIMPLE;
			}
		}
		
		/// <summary> Lays out every connected component of the graph.</summary>
		public virtual bool doLayout(Graph graph)
		{
			if (graph == null)
				return false;
			
			// prepareData overwrites every vertex position with a random one, so earlier
			// coordinates have no effect on the result.
			prepareData(graph);
			
			actMyDearSpringEmbedder();
            brush();
			
			return true;
		}
		
		public virtual bool doLayout(GraphSubset graphSubset)
		{
			if (graphSubset == null)
				return false;
			
			// The whole subset becomes component 0, even if it is not connected.
			prepareData(graphSubset);
			
			actMyDearSpringEmbedder();
            brush();

			return true;
		}
		
		private void  brush()
		{
			// Collection 1 of a subset holds its vertices and collection 2 its edges, as
			// prepareData also assumes. Each component's current vertex bounds become one box to
			// pack.
			int number = myCCs.Count;
			System.Drawing.Size[] size = new System.Drawing.Size[number];
			System.Drawing.Rectangle[] oldBounds = new System.Drawing.Rectangle[number];
			
			GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
			{
				for (int counter = 0; counter < number; counter++)
				{
					GraphSubset subset = (GraphSubset) myCCs[counter];
					System.Drawing.Rectangle oldBound; 
					oldBound = graphUtil.calculateCumulativeBounds(subset.getCollection(1), System.Drawing.Rectangle.Empty);
					oldBounds[counter] = oldBound;
					size[counter] = oldBound.Size;
				}
			}
			
			// Now calculate the new coordinate (packing)
			int DELTA = 30;
			// Returns one top-left point per box, in the same order as size, with a 30-unit gap in
			// both directions.
			System.Drawing.Point[] newLocation = LayoutAccess.UtilManager.GraphUtil.packBoxes(size, DELTA, DELTA, myVisibleAreaProportion);
			
			for (int counter = 0; counter < number; counter++)
			{				
				GraphSubset subset = (GraphSubset) myCCs[counter];
				// Components already at their packed spot are left alone. Otherwise every vertex
				// is shifted by the difference; for example, old corner (50,80) and new corner
				// (30,30) give a translation of (-20,-50).
				if (!newLocation[counter].Equals(oldBounds[counter].Location))
				{
					graphUtil.applyParallelTranslation(subset.getCollection(1), newLocation[counter].X - oldBounds[counter].X, newLocation[counter].Y - oldBounds[counter].Y);
					
					IEnumerator edgeIterator = subset.getCollection(2).GetEnumerator();
					
					// Edge shapes depend on endpoint positions, so each edge of a moved component
					// recomputes its default body.
					while (edgeIterator.MoveNext())
					{
						((Edge)edgeIterator.Current).Body.calculateDefaultBody();
					}
				}
			}
		}
		
		private void  prepareData(Graph graph)
		{
			// Each element of the returned list is used as a GraphSubset.
			myCCs = LayoutAccess.UtilManager.TopolotyManager.getConnectedComponents(graph);
			
			int ccNo = myCCs.Count;
			myVertices = new IList[ccNo];
			myEdges = new IList[ccNo];
			myMidCCEdgeLength = new int[ccNo];
			
			for (int counter = 0; counter < myCCs.Count; counter++)
			{
				prepareData(counter);
			}
		}
		
		private void  prepareData(GraphSubset graphSubset)
		{
			myCCs = new System.Collections.ArrayList();
			myCCs.Add(graphSubset);
			
			myVertices = new IList[1];
			myEdges = new IList[1];
			myMidCCEdgeLength = new int[1];
			
			prepareData(0);
		}
		
		private void  prepareData(int ccNo)
		{
			GraphSubset ccSubset = (GraphSubset) myCCs[ccNo];
			
			// Copies the edge collection so later code can index it by position.
			myEdges[ccNo] = new System.Collections.ArrayList(ccSubset.getCollection(2));
			
			for (int counter = 0; counter < myEdges[ccNo].Count; counter++)
			{
				Edge edge = (Edge) myEdges[ccNo][counter];
				// A vertex with empty bounds has a diagonal of 0 and adds nothing beyond the
				// default length.
				int lengthStart = getDiagonal(edge.getStart().getBoundsTo(System.Drawing.Rectangle.Empty));
				int lengthEnd = getDiagonal(edge.getEnd().getBoundsTo(System.Drawing.Rectangle.Empty));
				// Example: two 30x40 vertices have diagonals of 50, so this edge adds 25 + 25 +
				// 100 = 150. Each half is taken by integer division.
				myMidCCEdgeLength[ccNo] += lengthStart / 2 + lengthEnd / 2 + myDefaultEdgeLength;
			}
			
			// Turns the sum into an average. For example, edges of 150 and 250 give 200; a
			// component with no edges gets 100.
			myMidCCEdgeLength[ccNo] = (myEdges[ccNo].Count == 0)?myDefaultEdgeLength:myMidCCEdgeLength[ccNo]/myEdges[ccNo].Count;
			
			myVertices[ccNo] = new System.Collections.ArrayList(ccSubset.getCollection(1));
			
			// Scatters vertices over a square whose side grows with the vertex count; three
			// vertices land in [0, 810) on each axis.
			int area = myVertices[ccNo].Count * 270;
			
			for (int counter = 0; counter < myVertices[ccNo].Count; counter++)
			{
				((Vertex) myVertices[ccNo][counter]).getDescriptor().setPosition((int)(SupportClass.Random.NextDouble() * area), (int)(SupportClass.Random.NextDouble() * area));
			}
		}
		
		private int getDiagonal(System.Drawing.Rectangle rect)
		{
			if (rect.IsEmpty)
			{
				return 0;
			}
			// Euclidean diagonal, truncated to an int.
			return (int) System.Math.Sqrt(rect.Width * rect.Width + rect.Height * rect.Height);
		}
		
		private void  actMyDearSpringEmbedder()
		{
			// Components are simulated independently; vertices of other components do not push on
			// each other.
			for (int ccNo = 0; ccNo < myCCs.Count; ccNo++)
			{
				int vertexCount = myVertices[ccNo].Count;
				// The force array lives across all rounds, which is why calculateSimpleForce
				// resets its slot first.
				System.Drawing.Point[] force = new System.Drawing.Point[vertexCount];				
				for (int counter = 0; counter < vertexCount; counter++)
					force[counter] = new System.Drawing.Point(0, 0);
				
				// Round count is 22.2 per vertex, truncated and capped at 700. Three vertices give
				// 66 rounds and one vertex gives 22; from 32 vertices upward (710.4) the cap of
				// 700 applies.
				int smallFactor = System.Math.Min((int)(vertexCount * 22.2), 700);
				for (int iter = 0; iter < smallFactor; iter++)
				{
					// All forces for a round are computed before any vertex moves, so this round's
					// moves do not feed back into its own forces. shiftNeighbour can still move
					// vertices during this first loop.
					for (int counter = 0; counter < vertexCount; counter++)
					{
						Vertex vertex = (Vertex) myVertices[ccNo][counter];
						calculateForce(vertex, ccNo, ref force[counter]);
					}
					
					for (int counter = 0; counter < vertexCount; counter++)
					{
						Vertex vertex = (Vertex) myVertices[ccNo][counter];
						// Displacement is the force times the factor, truncated toward zero: with
						// force (2,-1) and factor 10.5 the vertex moves by (21,-10).
						vertex.getDescriptor().X = vertex.getDescriptor().X + (int) (myMovementFactor * force[counter].X);
						vertex.getDescriptor().Y = vertex.getDescriptor().Y + (int) (myMovementFactor * force[counter].Y);
					}
				}
			}
		}
		
		/// <summary>
		/// Dispatches on myKindOfSpring; any other value leaves the force slot unchanged.
		/// </summary>
		private void  calculateForce(Vertex vertex, int ccNo, ref System.Drawing.Point force)
		{
			// force_vector by default
			if (myKindOfSpring == SIMPLE)
			{
				calculateSimpleForce(vertex, ccNo, ref force);
			}
			else if (myKindOfSpring == FRUCHTERMAN_RIENGOLD)
			{
				calculateFruchtermanRiengoldForce(vertex, ccNo, ref force);
			}
		}
		
		private void  calculateSimpleForce(Vertex vertex, int ccNo, ref System.Drawing.Point force)
		{
			// Zeroed because the slot still holds the previous round's force.
			force.X = 0;
			force.Y = 0;
			
			int x = vertex.getDescriptor().X, y = vertex.getDescriptor().Y;
			
			// others starts as every vertex of the component except this one; List.Remove drops
			// only the first match.
			System.Collections.ArrayList others = myAuxLists[0];
			others.AddRange(myVertices[ccNo]);
			others.Remove(vertex);
			
			// The neighbour list makes a vertex reached by several parallel edges count once.
			IList neighbours = myAuxLists[1];
			int lEdge = myMidCCEdgeLength[ccNo];
			
			GraphElementId vertexId = vertex.Id;
			for (int counter = 0; counter < myEdges[ccNo].Count; counter++)
			{
				Edge line = (Edge) myEdges[ccNo][counter];
				// Self-loops are skipped, since the vertex would otherwise pull on itself.
				if (line.Loop)
				{
					continue;
				}
				
				// Edges for which this returns null are skipped and add no force.
				Vertex neighbour = (Vertex) line.getAnotherEndPoint(vertexId);
				if (neighbour != null)
				{
					if (!neighbours.Contains(neighbour))
					{
						// Before it is recorded, the new neighbour is nudged away from any
						// already-collected neighbour whose box it overlaps. This changes that
						// vertex's real position.
						shiftNeighbour(neighbours, neighbour);
						neighbours.Add(neighbour);
						// A neighbour gets the spring force only, not the non-neighbour repulsion
						// as well.
						others.Remove(neighbour);
						updateForce(neighbour, ref force, x, y, true, lEdge);
					}
				}
			}
			
			for (int counter = 0; counter < others.Count; counter++)
			{
				// The length argument -1 is ignored when the neighbour flag is false.
				updateForce((Vertex) others[counter], ref force, x, y, false, - 1);
			}

			// Emptied so the shared lists start clean for the next vertex.
			others.Clear();
			neighbours.Clear();
		}
		
		
		private void  updateForce(Vertex vertex, ref System.Drawing.Point force, int guideX, int guideY, bool neighbour, int midEdgeLength)
		{
			int x = vertex.getDescriptor().X, y = vertex.getDescriptor().Y;
			// The +1 keeps the divisions below finite: two vertices at the same point get distance
			// 1.
			double distance = geometry.GraphicalUtil.distance(guideX, guideY, x, y) + 1;
			// For a neighbour, c·ln(d/L) is zero at d = L, positive (a pull toward it) when d > L
			// and negative (a push away) when d < L; at d = 2L and c = 3 it is about 2.08. For any
			// other vertex, -c/d² pushes away, but with c = 3 and d = 10 it is -0.03, which the
			// int cast on each axis turns into 0.
			double repulsion = neighbour?(myRepulsionConstant * System.Math.Log(distance / midEdgeLength)):(- myRepulsionConstant / (distance * distance));
			
			// force_vector
			force.X += (int) (repulsion * ((x - guideX) / distance));
			force.Y += (int) (repulsion * ((y - guideY) / distance));
		}
		
		private void  shiftNeighbour(IList brothers, Vertex guide)
		{
			// The first neighbour has nothing to overlap with.
			if (brothers.Count == 0)
			{
				return ;
			}
			int gX = guide.getDescriptor().X, gY = guide.getDescriptor().Y;
			int gW = guide.getDescriptor().Width, gH = guide.getDescriptor().Height;
			int DELTA = 20;
			
			for (int counter = 0; counter < brothers.Count; counter++)
			{
				Vertex brother = (Vertex) brothers[counter];
				int bX = brother.getDescriptor().X, bY = brother.getDescriptor().Y;
				int bW = brother.getDescriptor().Width, bH = brother.getDescriptor().Height;
				
				// Both overlap amounts must be non-zero for the two boxes to be treated as
				// overlapping.
				int xIntersection = (int) geometry.LineSegment.getIntersectionAmount(gX, gX + gW, bX, bX + bW);
				int yIntersection = (int) geometry.LineSegment.getIntersectionAmount(gY, gY + gH, bY, bY + bH);
				
				if (xIntersection != 0 && yIntersection != 0)
				{
					// The guide is pushed away from the brother by the overlap plus 20 on each
					// axis; equal coordinates push it in the negative direction. The comparisons
					// use the guide's position from before this loop, even after earlier shifts.
					int sign = (gX > bX)?1:- 1;
					guide.getDescriptor().X = guide.getDescriptor().X + (xIntersection + DELTA) * sign;
					sign = (gY > bY)?1:- 1;
					guide.getDescriptor().Y = guide.getDescriptor().Y + (yIntersection + DELTA) * sign;
				}
			}
		}
		
		private void  calculateFruchtermanRiengoldForce(Vertex vertex, int ccNo, ref System.Drawing.Point force)
		{
		}
		
		private void  clear()
		{
			// Only the scratch lists are emptied; the per-component arrays stay until the next
			// prepareData replaces them.
			for (int counter = 0; counter < myAuxLists.Length; counter++)
				myAuxLists[counter].Clear();
		}
		
		
		/// <summary> Test code for the module.</summary>
		[STAThread]
		public static void  Main(String[] s)
		{
			// Builds a triangle of three differently sized vertices that all start at (10,10) and
			// runs the layout on it; nothing is printed.
			GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
			IdGenerator idGenerator = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();

            Graph graph = factory.createGraph(idGenerator.WhiteId);
            graph.IdGenerator = idGenerator;

			System.Drawing.Point pos1 = new System.Drawing.Point(10, 10);
			System.Drawing.Size size1 = new System.Drawing.Size(50, 50);
            Vertex v1 = factory.createVertex(idGenerator.WhiteId, pos1, size1);
			
			System.Drawing.Point pos2 = new System.Drawing.Point(10, 10);
			System.Drawing.Size size2 = new System.Drawing.Size(20, 50);
			Vertex v2 = factory.createVertex(idGenerator.WhiteId, pos2, size2);
			
			System.Drawing.Point pos3 = new System.Drawing.Point(10, 10);
			System.Drawing.Size size3 = new System.Drawing.Size(50, 20);
			Vertex v3 = factory.createVertex(idGenerator.WhiteId, pos3, size3);
			
			graph.addVertex(v1);
			graph.addVertex(v2);
			graph.addVertex(v3);

			Edge e1 = factory.createEdge(idGenerator.WhiteId, v1, v2, (ConstraintSet) null, (System.Collections.ArrayList) null);
			Edge e2 = factory.createEdge(idGenerator.WhiteId, v2, v3, (ConstraintSet) null, (System.Collections.ArrayList) null);
			Edge e3 = factory.createEdge(idGenerator.WhiteId, v3, v1, (ConstraintSet) null, (System.Collections.ArrayList) null);
			
			graph.addEdge(e1);
			graph.addEdge(e2);
			graph.addEdge(e3);
			
			SpringEmbedder oneTeam = new SpringEmbedder();
			oneTeam.doLayout(graph);
		}
	}
}
