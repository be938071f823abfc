namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	
	using System;
	using Algorithm = com.tormera.modules.nlayout.algorithm.Algorithm;
	using ManagerResponse = com.tormera.modules.nlayout.algorithm.ManagerResponse;
	using PropertyManager = com.tormera.modules.nlayout.adjustment.PropertyManager;
	using GraphicalUtil = com.tormera.modules.nlayout.geometry.GraphicalUtil;
	using LineSegment = com.tormera.modules.nlayout.geometry.LineSegment;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using GraphUtil = com.tormera.modules.nlayout.graph.GraphUtil;
	using ManagerRequest = com.tormera.modules.nlayout.algorithm.ManagerRequest;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using VertexDescriptor = com.tormera.modules.nlayout.graph.VertexDescriptor;
	
	
	/// <summary>
	/// Force-directed layout: each connected component gets random start positions, is relaxed by
	/// spring forces on its own, and all components are then packed on the canvas.
	/// </summary>
	public class SpringEmbedder:Algorithm
    {
        /// <summary>
        /// Just Spring
        /// </summary>
        public const System.SByte SIMPLE = 0;
        /// <summary>
        /// Graph drawing of moderate size with a little input
        /// </summary>
        public const System.SByte FRUCHTERMAN_RIENGOLD = 1;
        /// <summary>
        /// the kind of spring embedder
        /// </summary>
        private System.SByte myKindOfSpring;
        /// <summary>
        /// repulsive force
        /// </summary>
        private double myRepulsionConstant;
        /// <summary>
        /// movement factor
        /// </summary>
        private double myMovementFactor;
		
        /// <summary>
        /// default length of edges in CC
        /// </summary>
        private int myDefaultEdgeLength = 100;
        /// <summary>
        /// contains CC-subgraphs
        /// </summary>
        private System.Collections.IList myCCs;
        /// <summary>
        /// contains non-loop edges of CC-subgraphs
        /// </summary>
        private System.Collections.IList[] myEdges;
        /// <summary>
        /// contains vertices of CC-subgraphs
        /// </summary>
        private System.Collections.IList[] myVertices;
        /// <summary>
        /// contains mid-length of CC-subgraphs edges 
        /// </summary>
        internal int[] myMidCCEdgeLength;
        /// <summary>
        /// visible area proportion
        /// </summary>
        private double myVisibleAreaProportion = 1.0;
		
        /// <summary>
        /// Defaults match the fallbacks in scanUserEditedParameter and the defaults in
        /// SpringEmbedderPropertyProvider; keep the three in step.
        /// </summary>
        public SpringEmbedder():base()
        {
            myRepulsionConstant = 3;
            myMovementFactor = 10.5;
        }
		
        
        /// <summary>Do task described by request and response objects.  Allows for the same
		/// Algorithm instance to be executed in multiple contexts.
		/// 
		/// </summary>
		/// <param name="request">Parameters for running the algorithm
		/// </param>
		/// <param name="response">Parameters for sending the results back
		/// 
		/// </param>
		/// <returns> true if the algorithm is able to service the request, false otherwise.
		/// 
		/// </returns>
		/// <exception cref="Exception">if a low-level failure occurred
		/// </exception>
		public virtual bool  doLayout(ManagerRequest request, ManagerResponse response)
		{
			if (request == null || response == null)
			{
				return false;
			}
			
			try
			{
				Graph graph = request.Graph;
                scanUserEditedParameter(request.PropertyManager);
                // Read before the layout runs because brush passes it to the box packer.
                myVisibleAreaProportion = request.VisibleAreaProportion;
				bool status = doLayout(graph);
				response.Graph = graph;
				return status;
			}
			finally
			{
				// Runs whether the layout succeeds or throws.
				clear();
			}
		}
        
        /// <summary>
        /// Scans user edit layout setting
        /// </summary>
        /// <param name="propertyManager">user settings</param>
        private void  scanUserEditedParameter(PropertyManager propertyManager)
        {
            if (propertyManager == null)
            {
                return ;
            }
            // A value that fails to parse leaves the field at its previous value, which after
            // construction is 3.
            System.String repulsionProperty = propertyManager.getValue("option.layout.spring.repulstion", System.Convert.ToString(3D));
            try
            {
                myRepulsionConstant = System.Double.Parse(repulsionProperty);
            }
            catch (System.FormatException)
            {
            }
            
            System.String movementProperty = propertyManager.getValue("option.layout.spring.movement", System.Convert.ToString(10.5D));
            try
            {
                myMovementFactor = System.Double.Parse(movementProperty);
            }
            catch (System.FormatException)
            {
            }
            
            // Every branch selects SIMPLE, so the "FR" choice lays out the same way as "Simple".
            System.String kindOfSpringProperty = propertyManager.getValue("option.layout.spring.kind", Constants.KIND_OF_SPRING_DF);
            if ("Simple".Equals(kindOfSpringProperty))
            {
                myKindOfSpring = SIMPLE;
            }
            else if ("FR".Equals(kindOfSpringProperty))
            {
                myKindOfSpring = SIMPLE;
            }
            else
            {
                myKindOfSpring = SIMPLE;
            }
        }
		
		/// <summary> Performs layout on given graph.</summary>
		/// <param name="graph">graph of elements</param>
		/// <returns> true if the algorithm is able to service the request, false otherwise.
		/// 
		/// </returns>
		/// <exception cref="Exception">if a low-level failure occurred
		/// </exception>
		public virtual bool  doLayout(Graph graph)
		{
			// A null graph returns false before any working data is built.
			if (graph == null)
			{
                return false;
            }
		    
			// prepare data
            prepareData(graph);
			
			// springs act
			actMyDearSpringEmbedder();
			
            // brush elements
			brush();
            return true;
		}
        
        /// <summary>
        /// Performs layout on given graphSubset.
        /// </summary>
        /// <param name="graphSubset">A subset to perform layout on.</param>
        /// <returns> true if the algorithm is able to service the request, false otherwise.</returns>
        public virtual bool doLayout(GraphSubset graphSubset)
        {
            if (graphSubset == null)
            {
                return false;
            }

            // prepare data
            prepareData(graphSubset);

            // springs act
            actMyDearSpringEmbedder();

            // brush elements
            brush();
            return true;
        }
        
        /// <summary>
        /// Rearranges vertices bounds information
        /// </summary>
        private void brush()
        {
            // Bounds are measured after the springs have settled, so each component is packed by
            // its final extent.
            int length = myCCs.Count;
            System.Drawing.Size[] sizes = new System.Drawing.Size[length];
            System.Drawing.Rectangle[] bounds = new System.Drawing.Rectangle[length];
            
            GraphUtil gu = LayoutAccess.UtilManager.GraphUtil;
            for (int k = 0; k < length; k++)
            {
                GraphSubset 
                    cc = ((GraphSubset) myCCs[k]);
                System.Drawing.Rectangle bound = gu.calculateCumulativeBounds(cc.getCollection(GraphSubset.VERTEX), System.Drawing.Rectangle.Empty);
                bounds[k] = bound;
                sizes[k] = bound.Size;
            }
            
            // Gap in pixels between packed components, used both across and down.
            int dist = 30;
            
            System.Drawing.Point[] 
                shifts = LayoutAccess.UtilManager.GraphUtil.packBoxes(sizes, dist, dist, myVisibleAreaProportion);
            for (int i = 0; i < length; i++)
            {
                GraphSubset g = (GraphSubset)myCCs[i];
                // Components already at their packed spot are left alone, which skips the edge
                // body rebuild as well.
                if (!shifts[i].Equals(bounds[i].Location))
                {
                    gu.applyParallelTranslation(g.getCollection(GraphSubset.VERTEX), shifts[i].X - bounds[i].X, shifts[i].Y - bounds[i].Y);
                    // Edge bodies are recomputed after moving the vertices so they follow their
                    // end points.
                    for (System.Collections.IEnumerator it = g.getCollection(GraphSubset.EDGE).GetEnumerator(); it.MoveNext(); )
                    {
                        ((Edge)it.Current).Body.calculateDefaultBody();
                    }
                }
            }
        }
        
        /// <summary>
        /// Prepares working data
        /// </summary>
        /// <param name="graph">given graph</param>
        private void prepareData(Graph graph)
        {
            // One working slot per connected component; the arrays below are indexed by the same
            // position in myCCs.
            myCCs = LayoutAccess.UtilManager.TopolotyManager.getConnectedComponents(graph);
            
            int length = myCCs.Count;
            myVertices = new System.Collections.IList[length];
            myEdges = new System.Collections.IList[length];
            myMidCCEdgeLength = new int[length];
            for (int i = 0; i < myCCs.Count; i++)
            {
                prepareData(i);
            }
        }
        
        /// <summary>
        /// Prepares working data
        /// </summary>
        /// <param name="graphSubset">given graphSubset</param>
        private void prepareData(GraphSubset graphSubset)
        {
            // A subset is handled as a single component at index 0, whether or not it is
            // connected.
            myCCs = new System.Collections.ArrayList();
            myCCs.Add(graphSubset);
            myVertices = new System.Collections.IList[1];
            myEdges = new System.Collections.IList[1];
            myMidCCEdgeLength = new int[1];
            prepareData(0); 
        }
        
        /// <summary>
        /// Prepares subgraphs working data
        /// </summary>
        /// <param name="ccNo">No of sobgraph</param>
        private void  prepareData(int ccNo)
        {
            GraphSubset cc = (GraphSubset) myCCs[ccNo];
            
            myEdges[ccNo] = new System.Collections.ArrayList(cc.getCollection(GraphSubset.EDGE));
            System.Drawing.Rectangle curRect = System.Drawing.Rectangle.Empty;
            // The target edge length is the mean over edges of half of each end's bounding
            // diagonal plus 100. Example: both end diagonals 60 gives 30 + 30 + 100 = 160.
            for (int i = 0; i < myEdges[ccNo].Count; i++)
            {
                Edge edge = (Edge) myEdges[ccNo][i];
                // curRect is passed back in, so the end bounds are accumulated rather than
                // measured alone; the second diagonal covers both ends.
                curRect = edge.getStart().getBoundsTo(curRect);
                int sBound = getDiagonal(curRect);
                curRect = edge.getEnd().getBoundsTo(curRect);
                int eBound = getDiagonal(curRect);
                myMidCCEdgeLength[ccNo] += sBound / 2 + eBound / 2 + myDefaultEdgeLength;
            }
            
            // With no edges the sum is zero, so the plain default of 100 is used and the division
            // by zero is avoided.
            if (myEdges[ccNo].Count == 0)
            {
                myMidCCEdgeLength[ccNo] = myDefaultEdgeLength;
            }
            else
            {
                myMidCCEdgeLength[ccNo] /= myEdges[ccNo].Count;
            }
            
            myVertices[ccNo] = new System.Collections.ArrayList(cc.getCollection(GraphSubset.VERTEX));
            
            // Start positions are random within a square whose side grows 1000 per vertex, e.g. 3
            // vertices give 0..2999 on each axis.
            int allDist = myVertices[ccNo].Count * 1000;
            
            for (int i = 0; i < myVertices[ccNo].Count; i++)
            {
                ((Vertex) myVertices[ccNo][i]).getDescriptor().setPosition((int) (SupportClass.Random.NextDouble() * allDist), (int) (SupportClass.Random.NextDouble() * allDist));
            }
        }
        
        /// <summary>
        /// Returns rectangle diagonal
        /// </summary>
        /// <param name="rect">rectangle</param>
        /// <returns>diagonal</returns>
        private int getDiagonal(System.Drawing.Rectangle rect)
        {
            // An empty rectangle counts as a zero diagonal.
            if (rect.IsEmpty)
                return 0;
            return (int) System.Math.Sqrt((double) ((rect.Width * rect.Width) + (rect.Height * rect.Height)));
        }
        
        /// <summary>
        /// Spring embedder layout algorithm for every subgraphs
        /// </summary>
        private void  actMyDearSpringEmbedder()
        {
            // Each component is relaxed on its own; vertices of different components never push
            // each other.
            for (int i = 0; i < myCCs.Count; i++)
            {
                int ccVSize = myVertices[i].Count;
                System.Drawing.Point[] forces = new System.Drawing.Point[ccVSize];
                for (int j = 0; j < ccVSize; j++)
                {
                    forces[j] = System.Drawing.Point.Empty;
                }
                
                // The round count grows with the square of the component size: 3 vertices give
                // (int)(9 * 22.2) = 199 rounds, and each round is itself quadratic.
                for (int weight = (int) ((ccVSize * ccVSize) *22.2), k = 0; k < weight; k++)
                {
                    // All forces are computed from the current positions before any vertex moves,
                    // so the order of vertices does not tilt a round.
                    for (int j = 0; j < ccVSize; j++)
                    {
                        Vertex vertex = (Vertex) myVertices[i][j];
                        calculateForce(vertex, i, ref forces[j]);
                    }
                    
                    for (int j = 0; j < ccVSize; j++)
                    {
                        Vertex vertex = (Vertex) myVertices[i][j];
                        // Each force component is scaled by the movement factor and cut to int
                        // before it is added.
                        vertex.getDescriptor().X = vertex.getDescriptor().X + (int) (myMovementFactor * forces[j].X);
                        vertex.getDescriptor().Y = vertex.getDescriptor().Y + (int) (myMovementFactor * forces[j].Y);
                    }
                }
            }
        }
        
        /// <summary>
        /// Calculates force for the given vertex and sum-up it to force parameter
        /// </summary>
        /// <param name="vertex">vertex</param>
        /// <param name="ccNo">number of the subgraph</param>
        /// <param name="force">input-output parameter for force</param>
        private void  calculateForce(Vertex vertex, int ccNo, ref System.Drawing.Point force)
        {
            // Only SIMPLE writes into the force; for any other kind the force keeps its earlier
            // value.
            if (myKindOfSpring == SIMPLE)
            {
                calculateSimpleForce(vertex, ccNo, ref force);
            }
            else if (myKindOfSpring == FRUCHTERMAN_RIENGOLD)
            {
                calculateFruchtermanRiengoldForce(vertex, ccNo, force);
            }
        }
        
        /// <summary>
        /// Calculates force for the given vertex and sum-up it to force parameter using simple
        /// non-weighted spring embedder
        /// </summary>
        /// <param name="vertex">vertex</param>
        /// <param name="ccNo">number of the subgraph</param>
        /// <param name="force">input-output parameter for force</param>
        private void  calculateSimpleForce(Vertex vertex, int ccNo, ref System.Drawing.Point force)
        {
            // The force is rebuilt from zero each round rather than accumulated over rounds.
            force.X = 0;
            force.Y = 0;
            
            int xGuideC = vertex.getDescriptor().X;
            int yGuideC = vertex.getDescriptor().Y;
            
            // Starts with every other vertex; neighbours are removed as they are found, so what is
            // left gets only the repulsion term.
            System.Collections.IList otherVertex = getSmartCopy(myVertices[ccNo], vertex);
            System.Collections.IList brothersC = null;
            
            int midEdgeLength = myMidCCEdgeLength[ccNo];
            
            GraphElementId vertexId = vertex.Id;
            for (int i = 0; i < myEdges[ccNo].Count; i++)
            {
                Edge edge = (Edge) myEdges[ccNo][i];
                // Loops give no pull because both ends are the vertex itself.
                if (edge.Loop)
                {
                    continue;
                }
                
                Vertex adjacentV = (Vertex) edge.getAnotherEndPoint(vertexId);
                if (adjacentV != null)
                {
                    if (brothersC == null)
                    {
                        brothersC = new System.Collections.ArrayList();
                    }
                    // Pushes this neighbour off the neighbours already found before its pull is
                    // counted, which moves that vertex directly.
                    shiftNeighbour(brothersC, adjacentV);
                    brothersC.Add(adjacentV);
                    // A vertex joined by several edges is pulled once per edge but repelled not at
                    // all.
                    otherVertex.Remove(adjacentV);
                    updateForce(adjacentV, ref force, xGuideC, yGuideC, true, midEdgeLength);
                }
            }
            for (int i = 0; i < otherVertex.Count; i++)
            {
                updateForce((Vertex) otherVertex[i], ref force, xGuideC, yGuideC, false, - 1);
            }
        }
        
        /// <summary>
        /// Updates force for the given parameters
        /// </summary>
        /// <param name="vertex">vertex</param>
        /// <param name="force">input-output parameter</param>
        /// <param name="guideX">x-coord of the ref-vertex</param>
        /// <param name="guideY">y-coord of the ref-vertex</param>
        /// <param name="neighbour">icdcates neighbour</param>
        /// <param name="midEdgeLength">value for the ref-length of edges incident with the ref-vertex</param>
        private void  updateForce(Vertex vertex, ref System.Drawing.Point force, int guideX, int guideY, bool neighbour, int midEdgeLength)
        {
            int vX = vertex.getDescriptor().X;
            int vY = vertex.getDescriptor().Y;
            double distance = GraphicalUtil.distance(guideX, guideY, vX, vY);
            // Neighbours follow c * ln(d / L): positive past the target length L, pulling in;
            // negative inside it, pushing out. Others get -c / d^2, and since the direction points
            // toward that vertex, this term pushes them apart. Example: c = 3, d = 2L gives 3 * ln
            // 2 ≈ 2.08.
            double oneForceC = neighbour?(myRepulsionConstant *System.Math .Log(distance  / midEdgeLength)):(-myRepulsionConstant /(distance * distance) );
            // The distance is a divisor, so two vertices at the same point give a NaN or infinite
            // term before the int cast.
            force.X += (int) (oneForceC * ((vX - guideX) / distance));
            force.Y += (int) (oneForceC * ((vY - guideY) / distance));
        }
        
        /// <summary>
        /// Moves the guide vertex away from the already collected neighbours it overlaps
        /// </summary>
        /// <param name="brothers">neighbours collected so far</param>
        /// <param name="guide">vertex to shift</param>
        private void  shiftNeighbour(System.Collections.IList brothers, Vertex guide)
        {
            if (brothers.Count == 0)
            {
                return ;
            }
            
            int guideX = guide.getDescriptor().X;
            int guideY = guide.getDescriptor().Y;
            int guideWidth = guide.getDescriptor().Width;
            int guideHeight = guide.getDescriptor().Height;
            int gap = 20;
            for (int i = 0; i < brothers.Count; i++)
            {
                Vertex brother = (Vertex) brothers[i];
                int brotherX = brother.getDescriptor().X;
                int brotherY = brother.getDescriptor().Y;
                int brotherWidth = brother.getDescriptor().Width;
                int brotherHeight = brother.getDescriptor().Height;
                int xOverlap = (int) LineSegment.getIntersectionAmount(guideX, guideX + guideWidth, brotherX, brotherX + brotherWidth);
                int yOverlap = (int) LineSegment.getIntersectionAmount(guideY, guideY + guideHeight, brotherY, brotherY + brotherHeight);
                // Moves only when the boxes overlap on both axes; each axis moves by its overlap
                // plus the 20 px gap, away from the other box, and ties move toward negative.
                if (xOverlap != 0 && yOverlap != 0)
                {
                    int direction = guideX > brotherX ? 1 : - 1;
                    guide.getDescriptor().X = guide.getDescriptor().X + (xOverlap + gap) * direction;
                    direction = guideY > brotherY ? 1 : - 1;
                    guide.getDescriptor().Y = guide.getDescriptor().Y + (yOverlap + gap) * direction;
                }
            }
        }
        
        /// <summary>
        /// Returns list of elemnets that are copy of the given list excepting vertex
        /// </summary>
        /// <param name="vertices">given list</param>
        /// <param name="vertex">vertex to exclude</param>
        /// <returns>list of elemnets that are copy of the given list excepting vertex</returns>
        private System.Collections.IList getSmartCopy(System.Collections.IList vertices, Vertex vertex)
        {
            // A new list is made so that removing items does not change the component's own vertex
            // list.
            System.Collections.IList result = new System.Collections.ArrayList();
            ((System.Collections.ArrayList) result).AddRange(vertices);
            result.Remove(vertex);
            return result;
        }
        
        /// <summary>
        /// Calculates force for the given vertex and sum-up it to force parameter using 
        /// non-weighted Fruchterman-Riengold spring embedder
        /// </summary>
        /// <param name="vertex">vertex</param>
        /// <param name="ccNo">number of the subgraph</param>
        /// <param name="force">input-output parameter for force</param>
        private void  calculateFruchtermanRiengoldForce(Vertex vertex, int ccNo, System.Drawing.Point force)
        {
        }
        
        /// <summary>
        /// Return contents of the non-editable Iterator
        /// </summary>
        /// <param name="iterator">non-editable Iterator</param>
        /// <returns>contents of the Iterator</returns>
        private System.Collections.IList getList(System.Collections.IEnumerator iterator)
        {
            System.Collections.IList result = new System.Collections.ArrayList();
            while (iterator.MoveNext())
            {
                result.Add(iterator.Current);
            }
            return result;
        }
		
		private void  clear()
		{}
		
        /// <summary>
        /// Test for moldule
        /// </summary>
        [STAThread]
        public static void Main(System.String[] s)
        {
            // create elemnets
            com.tormera.modules.nlayout.graph.GraphElementFactory myElementFactory = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            com.tormera.modules.nlayout.identification.IdGenerator idGenerator = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
            com.tormera.modules.nlayout.graph.Graph graph1 = myElementFactory.createGraph(idGenerator.WhiteId);
            graph1.IdGenerator = idGenerator;
            System.Drawing.Point bound1 = new System.Drawing.Point(10, 10);
            System.Drawing.Size bound2 = new System.Drawing.Size(50, 50);
            System.Drawing.Point bound3 = new System.Drawing.Point(10, 10);
            System.Drawing.Size bound4 = new System.Drawing.Size(20, 50);
            System.Drawing.Point bound5 = new System.Drawing.Point(10, 10);
            System.Drawing.Size bound6 = new System.Drawing.Size(50, 20);
            com.tormera.modules.nlayout.graph.Vertex vertex1 = myElementFactory.createVertex(idGenerator.WhiteId, bound1, bound2);
            com.tormera.modules.nlayout.graph.Vertex vertex2 = myElementFactory.createVertex(idGenerator.WhiteId, bound3, bound4);
            com.tormera.modules.nlayout.graph.Vertex vertex3 = myElementFactory.createVertex(idGenerator.WhiteId, bound5, bound6);
            graph1.addVertex(vertex1);
            graph1.addVertex(vertex2);
            graph1.addVertex(vertex3);
            com.tormera.modules.nlayout.graph.Edge edge1 = myElementFactory.createEdge(idGenerator.WhiteId, vertex1, vertex2, null, null);
            com.tormera.modules.nlayout.graph.Edge edge2 = myElementFactory.createEdge(idGenerator.WhiteId, vertex2, vertex3, null, null);
            com.tormera.modules.nlayout.graph.Edge edge3 = myElementFactory.createEdge(idGenerator.WhiteId, vertex3, vertex1, null, null);
            graph1.addEdge(edge1);
            graph1.addEdge(edge2);
            graph1.addEdge(edge3);
            // apply algorithm
            SpringEmbedder algorithm = new SpringEmbedder();
            algorithm.doLayout(graph1);
        }
	}
}
