/*
 * Computes connectivity views of a graph: connected components in three forms, and spanning trees
 * or forests copied out of the graph. Each method first fills a Hashtable that maps every vertex
 * id to false, then a depth-first recursion sets ids to true as it reaches them. The component and
 * forest methods then loop, taking any id still false as the seed of the next component or tree,
 * until no false key is left. The seed is the first false key in Hashtable enumeration order,
 * except in the hierarchical forest, which picks the unmarked vertex with the most non-loop
 * incoming (or outgoing) edges. In the trees, the root is the graph's own vertex; every other node
 * is a new VertexImpl with the graph vertex's id, position, size and Data, bound to its parent by
 * a Copy of the graph edge.
 */
using System;
using System.Collections;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
namespace com.tormera.modules.impl.nlayout.graph {
    public class TopologyManagerImpl : TopologyManager {
        public TopologyManagerImpl() {
        }
        /// <summary>
        /// Returns null for a null graph, otherwise one GraphSubset per component; an empty graph
        /// gives an empty list. Components here follow the vertex hierarchy as well as edges, so a
        /// vertex, its ancestors and its children always land in the same subset, together with
        /// every incident edge met on the way.
        /// </summary>
        public virtual IList getConnectedComponents(Graph graph) {
            if (graph == null) {
                return null;
            }
            var connectedComponents = new System.Collections.ArrayList();
            // Every vertex id reached must be a key here: the visited checks unbox the stored
            // value, and a missing key yields null, which throws when cast to bool.
            var vertexStateTracker = new System.Collections.Hashtable();
            IEnumerator allVertices = graph.verticesIds().GetEnumerator();
            while (allVertices.MoveNext()) {
                vertexStateTracker[allVertices.Current] = false;
            }
            // Each call to getFreeVertex rescans the keys from the start, so with V vertices and C
            // components the seed searches cost up to C passes over V keys.
            GraphElementId freeVertex = getFreeVertex(vertexStateTracker);
            while (freeVertex != null) {
                GraphSubset currentContent = new GraphSubsetImpl();
                pickUpWholeComponent(graph, freeVertex, vertexStateTracker, currentContent);
                connectedComponents.Add(currentContent);
                freeVertex = getFreeVertex(vertexStateTracker);
            }
            return connectedComponents;
        }
        /// <summary>
        /// Same loop as getConnectedComponents, but the search follows incident vertices only,
        /// ignoring parent and child links. Each component comes back as an ArrayList of vertex ids
        /// in the order the search first reaches them.
        /// </summary>
        public virtual IList getConnectedComponentsVertexContents(Graph graph) {
            var connectedComponents = new System.Collections.ArrayList();
            var vertexStateTracker = new System.Collections.Hashtable();
            IEnumerator allVertices = graph.verticesIds().GetEnumerator();
            while (allVertices.MoveNext()) {
                vertexStateTracker[allVertices.Current] = false;
            }
            GraphElementId freeVertex = getFreeVertex(vertexStateTracker);
            while (freeVertex != null) {
                IList currentContent = new System.Collections.ArrayList();
                // The cast holds because currentContent was just created as an ArrayList, which is
                // the type pickUpComponent takes.
                pickUpComponent(graph, freeVertex, vertexStateTracker, (System.Collections.ArrayList)currentContent);
                connectedComponents.Add(currentContent);
                freeVertex = getFreeVertex(vertexStateTracker);
            }
            return connectedComponents;
        }
        /// <summary>
        /// Returns one id per component, the seed that started it, so the list length is the
        /// component count. Example: vertices a, b, c with one edge a-b give two ids: c, and either
        /// a or b depending on Hashtable order.
        /// </summary>
        public virtual IList getConnectedComponentsRoots(Graph graph) {
            var connectedComponents = new System.Collections.ArrayList();
            var vertexStateTracker = new System.Collections.Hashtable();
            IEnumerator allVertices = graph.verticesIds().GetEnumerator();
            while (allVertices.MoveNext()) {
                vertexStateTracker[allVertices.Current] = false;
            }
            GraphElementId freeVertex = getFreeVertex(vertexStateTracker);
            while (freeVertex != null) {
                connectedComponents.Add(freeVertex);
                markComponent(graph, freeVertex, vertexStateTracker);
                freeVertex = getFreeVertex(vertexStateTracker);
            }
            return connectedComponents;
        }
        /// <summary>
        /// Marks without collecting anything. The check at entry is what ends the recursion on
        /// cycles and on the edge leading back to the vertex just left. Call depth grows with the
        /// length of the path the search follows.
        /// </summary>
        private void markComponent(Graph graph, GraphElementId vertexId, Hashtable visitedVertices) {
            if ((bool)(visitedVertices[vertexId])  ) {
                return;
            }
            visitedVertices[vertexId] = true;
            IList incidentVertices = graph.getIncidentVertices(vertexId);
            for (int j = 0; j < incidentVertices.Count; j++) {
                markComponent(graph, ((Vertex)incidentVertices[j]).Id, visitedVertices);
            }
        }
        /// <summary>
        /// Adds vertexId only on its first visit and before its neighbours are visited, so the list
        /// is in depth-first preorder.
        /// </summary>
        private void pickUpComponent(
            Graph graph,
            GraphElementId vertexId,
            Hashtable visitedVertices,
            System.Collections.ArrayList currentContent
            )
        {
            if ((bool)(visitedVertices[vertexId])  ) {
                return;
            }
            visitedVertices[vertexId] = true;
            IList incidentVertices = graph.getIncidentVertices(vertexId);
            currentContent.Add(vertexId);
            for (int j = 0; j < incidentVertices.Count; j++) {
                pickUpComponent(graph,
                    ((Vertex)incidentVertices[j]).Id,
                    visitedVertices,
                    currentContent
                    );
            }
        }
        /// <summary>
        /// Marks the vertex before any recursion, so the upward, downward and sideways calls that
        /// lead back here stop at once. Vertices are added with kind code 1 and edges with code 2,
        /// as the inline notes label them. Incident edges are added from every reached vertex, so
        /// an edge between two vertices of the component is offered to the subset from both ends.
        /// How a repeat is stored is up to GraphSubset.
        /// </summary>
        private void pickUpWholeComponent(
            Graph graph,
            GraphElementId vertexId,
            Hashtable visitedVertices,
            GraphSubset currentContent
            )
        {
            if ((bool)(visitedVertices[vertexId]) ) {
                return;
            }

            visitedVertices[vertexId] = true;
            currentContent.addTo(
                graph.getVertex(vertexId),
                1  // VERTEX
                );

            // Climbs the ancestor chain one step at a time. The climb stops at the vertex whose
            // parent id equals the graph's own id, the top level of the hierarchy. Each ancestor
            // is itself expanded, so its children and neighbours join this component too.
            Vertex parentVertex = graph.getVertex(vertexId).getParent();
            System.Collections.IList incidentVertices;

            // parent
            while (!parentVertex.Id.Equals(graph.Id)) {
                pickUpWholeComponent(
                    graph,
                    parentVertex.Id,
                    visitedVertices,
                    currentContent
                    );
                parentVertex = parentVertex.getParent();
            }
            // children
            IList children = graph.getChildren(vertexId);
            int i;
            for (i = 0; i < children.Count; i++) {
                pickUpWholeComponent(
                    graph,
                    ((Vertex)children[i]).Id,
                    visitedVertices,
                    currentContent
                    );
            }
            //incident edges
            currentContent.addAllTo(
                graph.getIncidentEdges(vertexId).GetEnumerator(),
                2  // EDGE
                );
            // incident vertices
            incidentVertices = graph.getIncidentVertices(vertexId);
            for (int j = 0; j < incidentVertices.Count; j++) {
                pickUpWholeComponent(graph,
                    ((Vertex)incidentVertices[j]).Id,
                    visitedVertices,
                    currentContent
                    );
            }
        }
        /// <summary>
        /// Returns the first false key in Hashtable enumeration order, which need not be insertion
        /// order, or null once every key is true. That null is what ends the component loops.
        /// </summary>
        private GraphElementId getFreeVertex(Hashtable busyVertices) {
            IEnumerator allVertices = busyVertices.Keys.GetEnumerator();
            while (allVertices.MoveNext()) {
                GraphElementId next = (GraphElementId)allVertices.Current;
                if (!(bool)(busyVertices[next])        ) {
                    return next;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds one depth-first spanning tree per connected component, following edges in either
        /// direction and ignoring the hierarchy. A graph with zero vertices returns an empty forest
        /// before any tracker is built.
        /// </summary>
        public virtual Forest getSpanningTopologyForest(Graph graph) {
            var topologyForest = new ForestImpl();
            long amountOfVertices = graph.VerticesAmount;
            if (amountOfVertices == 0) {
                return topologyForest;
            }
            var processedVertices = createTraversalTracker(graph);
            GraphElementId freeVertexId = getNextFree(processedVertices);
            while (freeVertexId != null) {
                var curRoot = graph.getVertex(freeVertexId);
                var processedTree = new TreeImpl(null, curRoot);
                // The root is marked before the walk, so the walk cannot add it again as a child
                // through an edge that leads back to it.
                processedVertices[curRoot.Id] = true;
                findTopologyTree(graph, curRoot, processedVertices, processedTree);
                topologyForest.addTree(processedTree);
                freeVertexId = getNextFree(processedVertices);
            }
            return topologyForest;
        }
        /// <summary>
        /// Same rule as getFreeVertex: the first false key in enumeration order, or null when none
        /// is left.
        /// </summary>
        private GraphElementId getNextFree(Hashtable busy) {
            IEnumerator ids = busy.Keys.GetEnumerator();
            while (ids.MoveNext()) {
                Object id = ids.Current;
                if (!(bool)(busy[id])        ) {
                    return (GraphElementId)id;
                }
            }
            return null;
        }
        /// <summary>
        /// Follows every incident edge whatever its direction, and takes an edge as a tree edge
        /// when its far end is still unmarked. A loop edge's far end is the current vertex, which
        /// is already marked, so loops never enter the tree. The parent is passed as the graph
        /// vertex, and addNode uses only its Id.
        /// </summary>
        private void findTopologyTree(
            Graph graph,
            Vertex curVertex,
            Hashtable processedVertices,
            Tree composingTree
            )
        {
            IList incidentEdges = graph.getIncidentEdges(curVertex.Id);
            for (int i = 0; i < incidentEdges.Count; i++) {
                var incidentEdge = (Edge)incidentEdges[i];
                if (incidentEdge != null) {
                    var nextTreeVertex =
                        (Vertex)incidentEdge.getAnotherEndPoint(curVertex.Id);
                    if (!(bool)(processedVertices[nextTreeVertex.Id])     ) {
                        // The tree node is a new VertexImpl made from the graph vertex's id, with
                        // position, size and Data copied across.
                        var item =
                            new VertexImpl(nextTreeVertex.Id);
                        item.getDescriptor().setPosition(
                            nextTreeVertex.getDescriptor().X,
                            nextTreeVertex.getDescriptor().Y
                            );
                        item.getDescriptor().setSize(
                            nextTreeVertex.getDescriptor().Width,
                            nextTreeVertex.getDescriptor().Height
                            );
                        item.Data = nextTreeVertex.Data;
                        composingTree.addNode(
                            item,
                            curVertex,
                            (Edge)incidentEdge.Copy
                            );
                        // Marked before the recursion, so a cycle reached through a later edge
                        // finds the vertex taken. The result is therefore the depth-first tree in
                        // edge-list order.
                        processedVertices[nextTreeVertex.Id] = true;
                        findTopologyTree(
                            graph,
                            nextTreeVertex,
                            processedVertices,
                            composingTree
                            );
                    }
                }
            }
        }
        /// <summary>
        /// Spans only what is reachable from rootId, so vertices in other components stay out of
        /// the tree. If getVertex yields null for rootId, the method returns null.
        /// </summary>
        public virtual Tree getSpanningTree(Graph graph, GraphElementId rootId) {
            Vertex root = graph.getVertex(rootId);
            if (root == null) {
                return null;
            }
            var tree =
                 new TreeImpl(null, root);
            var vertexIsVisited = new Hashtable();
            IEnumerator ids = graph.verticesIds().GetEnumerator();
            while (ids.MoveNext()) {
                vertexIsVisited[graph.getVertex((GraphElementId)ids.Current).Id] = false;
            }
            vertexIsVisited[rootId] = true;
            findTopologyTree(graph, root, vertexIsVisited, tree);
            return tree;
        }
        /// <summary>
        /// Keys the tracker by the Id of the vertex that getVertex returns, not by the raw id from
        /// verticesIds. The traversals later look ids up through vertex objects, so both must
        /// match.
        /// </summary>
        private Hashtable createTraversalTracker(Graph graph) {
            var processedVertices = new Hashtable();
            IEnumerator vertexIterator = graph.verticesIds().GetEnumerator();
            while (vertexIterator.MoveNext()) {
                processedVertices[
                    graph.getVertex((GraphElementId)vertexIterator.Current).Id
                    ] = false;
            }
            return processedVertices;
        }
//START implementation of hierarchical spanning tree algorithm
        public virtual Forest getSpanningHierarchicalForest(Graph graph, bool inverseHierarchy) {
            // Works like the topology forest with two differences. Roots are chosen by edge count,
            // and within each tree, edges whose descriptor has bool constraint 1 set are followed
            // before the others. An empty graph returns an empty forest.
            var topologyForest = new ForestImpl();
            if (graph.Empty) {
                return topologyForest;
            }
            var processedVertices = createTraversalTracker(graph);
            // Lives for the whole call, so each vertex's edge count is computed at most once
            // across all root searches.
            var processedVerticesDegrees = new Hashtable();
            Vertex curRoot = getNextFreeRoot(graph, processedVertices, processedVerticesDegrees, inverseHierarchy);
            while (curRoot != null) {
                var processedTree = new TreeImpl(null, curRoot);
                processedVertices[curRoot.Id] = true;
                buildSpanningHierarchicalTree(
                    graph,
                    curRoot,
                    processedTree,
                    processedVertices,
                    inverseHierarchy
                    );
                topologyForest.addTree(processedTree);
                curRoot =
                    getNextFreeRoot(graph, processedVertices, processedVerticesDegrees, inverseHierarchy);
            }
            return topologyForest;
        }
        /// <summary>
        /// Picks the unmarked vertex with the largest count of non-loop incoming edges, or outgoing
        /// edges when inverseHierarchy is true. The count includes edges to vertices already placed
        /// in earlier trees; it is cached in degrees on first use and never recomputed. Starting
        /// maxDegree at int.MinValue lets a vertex with count 0 win when nothing better is left.
        /// Because the comparison is strict, ties go to the first vertex in enumeration order.
        /// Example: edges b→a, c→a and a loop on a give a the count 2.
        /// </summary>
        private Vertex getNextFreeRoot(
            Graph graph,
            Hashtable processedVertices,
            Hashtable degrees,
            bool inverseHierarchy
            )
        {
            IEnumerator ids = processedVertices.Keys.GetEnumerator();
            GraphElementId maxDegreeRootId = null;
            int maxDegree = int.MinValue;
            while (ids.MoveNext()) {
                GraphElementId cur = (GraphElementId)ids.Current;
                if (!(bool)(processedVertices[cur] )) {
                    object curDegree = degrees[cur];
                    if (curDegree == null) {
                        int degree = 0;
                        IList incidentEdges =
                                inverseHierarchy ? (IList)(graph.getOutgoingEdges(cur)) : (IList)(graph.getIncomingEdges(cur));
                        for (int i = 0; i < incidentEdges.Count; i++) {
                            Edge curEdge = (Edge)incidentEdges[i];
                            if (curEdge.Loop) {
                                continue;
                            }
                            degree++;
                        }
                        curDegree = degree;
                        degrees[cur] = curDegree;
                    }
                    var curDegr = (int)(curDegree);
                    if (curDegr > maxDegree) {
                        maxDegree = curDegr;
                        maxDegreeRootId = cur;
                    }
                }
            }
            // maxDegreeRootId stays null only when no key is unmarked, and that null ends the
            // forest loop.
            return maxDegreeRootId == null ? null : graph.getVertex(maxDegreeRootId);
        }
        /// <summary>
        /// Makes two passes over curRoot's incident edges. Edges whose descriptor holds bool
        /// constraint 1 are followed at once, depth first, and every other non-null edge is set
        /// aside. The set-aside edges are tried only after all constraint-1 edges and their whole
        /// recursive subtrees are done, so a vertex reachable both ways is claimed through a
        /// constraint-1 route whenever one from here reaches it.
        /// </summary>
        private void buildSpanningHierarchicalTree(
            Graph graph,
            Vertex curRoot,
            Tree buildedTree,
            Hashtable processedVertices,
            bool inverseHierarchy
            )
        {
            GraphElementId curRootId = curRoot.Id;
            IList incidentEdges = graph.getIncidentEdges(curRootId);
            Edge localEdge;
            Vertex localNode, synchrosizedNode;
            // Created only when the first set-aside edge turns up; null means the second pass has
            // nothing to do.
            System.Collections.ArrayList additionalEdges = null;
            for (int i = 0; i < incidentEdges.Count; i++) {
                localEdge = (Edge)incidentEdges[i];
                if (localEdge != null) {
                    if (localEdge.getDescriptor().Constraints.getBoolConstraint(1)
                                 ) {
                        localNode =
                            (Vertex)localEdge.getAnotherEndPoint(curRoot.Id);
                        if (!(bool)(processedVertices[localNode.Id])     ) {
                            // Same node copy as in findTopologyTree: a new VertexImpl with the
                            // graph vertex's id, position, size and Data, placed under curRoot and
                            // bound by a Copy of the edge.
                            synchrosizedNode = new VertexImpl(localNode.Id);
                            synchrosizedNode.getDescriptor().setPosition(
                                localNode.getDescriptor().X, localNode.getDescriptor().Y
                                );
                            synchrosizedNode.getDescriptor().setSize(
                                localNode.getDescriptor().Width,
                                localNode.getDescriptor().Height
                                );
                            synchrosizedNode.Data = localNode.Data;
                            buildedTree.addNode(synchrosizedNode, curRoot, (Edge)localEdge.Copy);
                            processedVertices[localNode.Id] = true;
                            buildSpanningHierarchicalTree(
                                graph,
                                localNode,
                                buildedTree,
                                processedVertices,
                                inverseHierarchy
                                );
                        }
                    } else {
                        if (additionalEdges == null) {
                            additionalEdges = new System.Collections.ArrayList();
                        }
                        additionalEdges.Add(localEdge);
                    }
                }
            }
            if (additionalEdges != null) {
                for (int i = 0; i < additionalEdges.Count; i++) {
                    localEdge = (Edge)additionalEdges[i];
                    if (localEdge != null) {
                        localNode =
                            (Vertex)localEdge.getAnotherEndPoint(curRoot.Id);
                        // Checked again because recursion in the first pass may already have
                        // claimed this end.
                        if (!(bool)(processedVertices[localNode.Id])     ) {
                            synchrosizedNode = new VertexImpl(localNode.Id);
                            synchrosizedNode.getDescriptor().setPosition(
                                localNode.getDescriptor().X, localNode.getDescriptor().Y
                                );
                            synchrosizedNode.getDescriptor().setSize(
                                localNode.getDescriptor().Width,
                                localNode.getDescriptor().Height
                                );
                            synchrosizedNode.Data = localNode.Data;
                            buildedTree.addNode(synchrosizedNode, curRoot, (Edge)localEdge.Copy);
                            processedVertices[localNode.Id] = true;
                            buildSpanningHierarchicalTree(
                                graph,
                                localNode,
                                buildedTree,
                                processedVertices,
                                inverseHierarchy
                                );
                        }

                    }
                }
            }
        }
//END
    }
}
