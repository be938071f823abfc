using System.Collections;
using System.Drawing;

using com.tormera.modules.nlayout.graph;

using Vertex = com.tormera.modules.nlayout.graph.Vertex;
using Edge = com.tormera.modules.nlayout.graph.Edge;
using GraphElementFactory = com.tormera.modules.nlayout.graph.GraphElementFactory;

using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;

namespace com.tormera.modules.impl.nlayout.alg.tree
{
	/// <summary> builds up a hierarchy of three where root are vertices without parents, and 
	/// children are vertices which have a common incoming edge.
	/// </summary>
	public class Hierarchy
	{
        /// <summary>
        /// Maps a parent's id to the ArrayList of its child vertices. Leaves have no entry.
        /// </summary>
        private System.Collections.Hashtable myHierarchy;

        private System.Collections.IList myRoots;

        private System.Collections.IList myCCsVertexContents;

        private System.Collections.IList myConntectedComponents;

        public virtual System.Collections.IList Roots
        {
            get
            {
                return myRoots;
            }

        }

        /// <summary>making the given graph a hierarchy of three
		/// 
		/// </summary>
		/// <param name="graph">
		/// the input graph
		/// </param>
		public Hierarchy(Graph graph)
		{
			myHierarchy = new System.Collections.Hashtable();
			myRoots = new ArrayList();
			myConntectedComponents = new ArrayList();

            System.Collections.Hashtable visited = new Hashtable();
            System.Collections.Hashtable isChild = new Hashtable();

			// One list of vertex ids per connected component. Empty components are skipped both
			// here and in getConnectedConponents.
			myCCsVertexContents = com.tormera.modules.nlayout.LayoutAccess.UtilManager.TopolotyManager.getConnectedComponentsVertexContents(graph);
			for (int i = 0; i < myCCsVertexContents.Count; i++)
			{
                // Visit state is reset for each component, so every component is built
                // independently from its own root.
                visited.Clear();
                isChild.Clear();
				IList currentCC = (IList) myCCsVertexContents[i];
				if (currentCC == null || currentCC.Count == 0)
				{
					continue ;
				}
				
				Vertex root = findRoot(graph, currentCC);

				myRoots.Add(root);
                buildHierarchy(graph, root, visited, isChild);
			}
		}

        /// <summary>  goes through a graph looking for vertices with the lowest degree
        /// of outgoing hierarchical edges
        /// </summary>
        /// <param name="graph">
        /// teh graph to look through
        /// </param>
        /// <param name="ccContent">
        /// the content of the unit 
        /// </param>
        /// <returns> the vertex with the lowest degree of outgoing hierarchical edges
        /// 
        /// </returns>
        private Vertex findRoot(Graph graph, IList ccContent)
        {
            // Picks the vertex with the fewest outgoing edges that have bool constraint 1 set. On
            // ties the first one in list order wins, and an empty list gives null.
            Vertex savedVertex = null;
            int minInHDegree = int.MaxValue;
            for (int j = 0; j < ccContent.Count; j++)
            {
                GraphElementId vertexId = (GraphElementId)ccContent[j];

                Vertex vertex = graph.getVertex(vertexId);

                int inHierarchyDegree = getOutHierarchicalDegree(graph, vertexId);

                if (inHierarchyDegree < minInHDegree)
                {
                    savedVertex = vertex;
                    minInHDegree = inHierarchyDegree;
                }
            }
            return savedVertex;
        }

        /// <summary> returns the degree of outgoing hierarchy edges incident to the given vertex
        /// 
        /// </summary>
        /// <param name="graph">
        /// the graph
        /// </param>
        /// <param name="vertexId">
        /// the vertex id
        /// </param>
        /// <returns> the hierarchical degree of edges outgoing out the given vertex
        /// </returns>
        private int getOutHierarchicalDegree(Graph graph, GraphElementId vertexId)
        {
            IList outEdges = graph.getOutgoingEdges(vertexId);
            int outDegree = 0;
            for (int i = 0; i < outEdges.Count; i++)
            {
                Edge edge = (Edge)outEdges[i];

                if (edge.getDescriptor().Constraints.getBoolConstraint(1))
                {
                    outDegree++;
                }
            }
            return outDegree;
        }

		
		/// <summary> builds up a hierarchy starting at the given root
		/// 
		/// </summary>
		/// <param name="graph">
		/// the graph in which we find the root
		/// </param>
		/// <param name="root">
		/// the root of the hierarchy
		/// </param>
		/// <param name="visitMap">
		/// the map of already visited vertices
		/// </param>
		/// <param name="isChildMap">
		/// the map containing the vertices which already are children
		/// of some vertex and are not to be childen of a given one otherwise
		/// the graph would cease to be a hierarchy
		/// </param>
        private void buildHierarchy(Graph graph, Vertex root, System.Collections.Hashtable visitMap, System.Collections.Hashtable isChildMap)
        {
            GraphElementId rootId = root.Id;

            if (visitMap.ContainsKey(rootId))
                return ;

            // Marks the vertex before recursing, so cycles end at vertices already visited.
            visitMap[rootId] = null;

            IList allIncEdges = graph.getIncomingEdges(rootId);
            ArrayList allChildren = null;

            // building up all incoming branches from the root of tree
            if (allIncEdges.Count > 0)
            {
                allChildren = getOrCreateChildrenList(rootId);
            }

            for (int i = 0; i < allIncEdges.Count; i++)
            {
                Edge currentEdge = (Edge)allIncEdges[i];
                if (currentEdge.Loop)
                {
                    continue;
                }

                Vertex anotherEnd = (Vertex)currentEdge.getAnotherEndPoint(rootId);
                GraphElementId anotherEndId = anotherEnd.Id;

                // A vertex joins at most one parent. Because of this, the result stays a tree even
                // when the graph has several paths to it.
                if (visitMap.ContainsKey(anotherEndId) || isChildMap.ContainsKey(anotherEndId))
                {
                    continue;
                }

                isChildMap[anotherEndId] = null;

                // allChildren is non-null here because it was created whenever there are incoming
                // edges.
                allChildren.Add(anotherEnd);
            }

            if (allChildren != null)
            {
                // Incoming-edge children are fully expanded before outgoing edges are examined.
                // Changing this order changes which parent claims a shared vertex.
                for (int i = 0; i < allChildren.Count; i++)
                {
                    buildHierarchy(graph, (Vertex)allChildren[i], visitMap, isChildMap);
                }
            }

            IList allOutEdges = graph.getOutgoingEdges(rootId);
            ArrayList childrenToBypass = new ArrayList();

            // building up all outgoing branches
            for (int i = 0; i < allOutEdges.Count; i++)
            {
                Edge currentEdge = (Edge)allOutEdges[i];
                if (currentEdge.Loop)
                {
                    continue;
                }

                Vertex anotherEnd = (Vertex)currentEdge.getAnotherEndPoint(rootId);

                GraphElementId anotherEndId = anotherEnd.Id;
                if (visitMap.ContainsKey(anotherEndId))
                {
                    continue;
                }

                if (allChildren == null)
                    allChildren = getOrCreateChildrenList(rootId);

                // A vertex already claimed elsewhere is not added as a child here, but it is still
                // recursed into below if it has not been visited yet.
                if (!isChildMap.ContainsKey(anotherEndId))
                {
                    isChildMap[anotherEndId] = null;
                    allChildren.Add(anotherEnd);
                }

                childrenToBypass.Add(anotherEnd);
            }

            for (int i = 0; i < childrenToBypass.Count; i++)
            {
                buildHierarchy(graph, (Vertex)childrenToBypass[i], visitMap, isChildMap);
            }
        }

        private ArrayList getOrCreateChildrenList(GraphElementId parentId)
        {
            ArrayList result;
            result = (ArrayList) myHierarchy[parentId];

            if (result == null)
            {
                result = new ArrayList();
                myHierarchy[parentId] = result;
            }

            return result;

        }

		
		public virtual void  clear()
		{
		}
		
		/// <summary> returns a children of the given parent id
		/// 
		/// </summary>
		/// <param name="rootId">
		/// the id of the parent
		/// </param>
		/// <returns> the children of the parent or the empty list in case the root is a leaf
		/// </returns>
		public virtual IList getChildren(GraphElementId rootId)
		{
			IList children = (IList) myHierarchy[rootId];
			if (children != null)
				return children;
			
			// Returns a fresh read-only empty list, so callers cannot add to it expecting the
			// change to be kept.
			return ArrayList.ReadOnly(new ArrayList());
		}
		
		/// <summary> calculates bounds of the given component of the hierarchy
		/// i.e. a root vertivices and the all descendant up to all leaves
		/// 
		/// </summary>
		/// <param name="root">
		/// the root of the tree
		/// </param>
		/// <param name="storage">
		/// the storeage to store bounds in
		/// </param>
		/// <returns> the bounds in the storeage
		/// </returns>
		public virtual Rectangle calculcateComponentBound(Vertex root, ref Rectangle storage)
		{
			// A width of -112 marks "no bounds yet", because no real rectangle can have that
			// width. This only works if the caller's storage is not already at this value.
			int INITIAL_VALUE = - 112;
			
			storage.Width = INITIAL_VALUE;
			
			ArrayList vertexToProcess = new ArrayList();
			vertexToProcess.Add(root);
			// A breadth-first walk. Count grows while looping, so every descendant gets appended
			// and visited.
			for (int i = 0; i < vertexToProcess.Count; i++)
			{
				Vertex current = (Vertex) vertexToProcess[i];
				vertexToProcess.AddRange(getChildren(current.Id));
			}
			
			Rectangle vertexBounds = Rectangle.Empty;
			
			for (int i = 0; i < vertexToProcess.Count; i++)
			{
				Vertex current = (Vertex) vertexToProcess[i];
				vertexBounds = current.getBoundsTo(vertexBounds);
				
				if (storage.Width == INITIAL_VALUE)
				{
					storage = new Rectangle(vertexBounds.X, vertexBounds.Y, vertexBounds.Width, vertexBounds.Height);
				}
				else
				{
                    SupportClass.RectangleSupport.AddRectangleToRectangle(ref storage, vertexBounds);
				}
			}
			
			if (storage.Width != INITIAL_VALUE)
			{
				return storage;
			}
			
			return Rectangle.Empty;
		}

		/// <summary> translates a given component of the hierarchy
		/// 
		/// </summary>
		/// <param name="root">
		/// the root of the component i.e. the root of the tree
		/// </param>
		/// <param name="moveX">
		/// the move of x coordinate
		/// </param>
		/// <param name="moveY">
		/// the move of y coordinate
		/// </param>
		public virtual void  moveComponent(Vertex root, int moveX, int moveY)
		{
            // Moves the root and then recurses over the hierarchy children. Edge points are not
            // moved.
            root.getDescriptor().X = root.getDescriptor().X + moveX;
            root.getDescriptor().Y = root.getDescriptor().Y + moveY;
			
			IList children = getChildren(root.Id);
		
			for (int i = 0; i < children.Count; i++)
			{
				moveComponent((Vertex) children[i], moveX, moveY);
			}
		}
		
		/// <summary> returns int  an instance of  ArrayList connected components of the graph bodies
		/// 
		/// </summary>
		/// <param name="graph">
		/// the graph
		/// </param>
		/// <returns> a list of contents of CCs
		/// </returns>
		public virtual IList getConnectedConponents(Graph graph)
		{
			GraphElementFactory creator = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.GraphElementFactory;
			
			// Built once and cached. Later calls return the same list even when another graph is
			// passed in.
			if (myConntectedComponents.Count == 0)
			{
				for (int i = 0; i < myCCsVertexContents.Count; i++)
				{
					IList vertexIds = (IList) myCCsVertexContents[i];
					
					if (vertexIds == null || vertexIds.Count == 0)
					{
						continue;
					}
					
					Hashtable visitMap = new Hashtable();
					
					Vertex content = graph.getVertex((GraphElementId) vertexIds[0]);
                    GraphSubset ccBodies = creator.createGraphSubset();
					
					pickUpConnectedComponent(graph, content, visitMap, ccBodies);
					myConntectedComponents.Add(ccBodies);
				}
			}
			return myConntectedComponents;
		}
		
		/// <summary> pickes up bodies of a connected component
		/// 
		/// </summary>
		/// <param name="graph">
		/// the graph to look through
		/// </param>
		/// <param name="vertex">
		/// the vertex to build up map for
		/// </param>
		/// <param name="visitMap">
		/// the map of visited vertices
		/// </param>
		/// <param name="cc">
		/// the container to store shapes and edges off the CC
		/// </param>
		private void  pickUpConnectedComponent(Graph graph, Vertex vertex, Hashtable visitMap, GraphSubset cc)
		{
			// The map is keyed by Vertex object, unlike buildHierarchy, which keys by id.
			if (visitMap.ContainsKey(vertex))
				return ;

			visitMap[vertex] = null;
	
			cc.addTo(vertex, GraphSubset.SHAPE);
			
			GraphElementId vertexId = vertex.Id;
			
			IList allIncidentEdges = graph.getIncidentEdges(vertexId);
			
			// Every incident edge is added, loops included, and an edge is added again from its
			// other end. Whether duplicates are kept depends on GraphSubset.
			cc.addAllTo(allIncidentEdges.GetEnumerator(), GraphSubset.EDGE);
			
			for (int i = 0; i < allIncidentEdges.Count; i++)
			{
				Edge currentEdge = (Edge) allIncidentEdges[i];
				if (currentEdge.Loop)
					continue ;
				
				Vertex anotherEnd = (Vertex) currentEdge.getAnotherEndPoint(vertexId);
				pickUpConnectedComponent(graph, anotherEnd, visitMap, cc);
			}
		}
    }
}
