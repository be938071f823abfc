/*
 * Keeps a graph of vertices and edges in two id-keyed hash tables, wrapping each element in a
 * pithy record that tracks its incoming and outgoing edges and, for vertices, neighbours and
 * direct children. Vertices must be added before the edges that join them, because addEdge only
 * links to records already present. Parents must likewise come before their children. An edge may
 * also end on another edge, since endpoints are looked up among both kinds of record. The root
 * vertex given to the constructor answers id lookups but lives outside the vertex table, so
 * counts, id lists and containsVertex leave it out. Deletion is recursive: a vertex takes its
 * descendants and incident edges with it, an edge takes the edges that end on it, and each removed
 * element can be reported to a caller's list.
 */
using System;
using System.Collections;
using System.Text;
using Edge = com.tormera.modules.nlayout.graph.Edge;
using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
using Vertex = com.tormera.modules.nlayout.graph.Vertex;
using GraphStructure = com.tormera.modules.nlayout.graph.structure.GraphStructure;
using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
using ObjectPrinter = com.tormera.modules.impl.nlayout.util.ObjectPrinter;
namespace com.tormera.modules.impl.nlayout.graph.structure.impl.pithy
{

    public class PithyStructure:GraphStructure
    {
        // MyVertices and MyEdges can't store together because of using pident id.
        // Ids of a vertex and an egde belonged to the vertex can be equals in pident representation.
        private Hashtable myEdges;
        /// <summary>
        /// Vertex records keyed by vertex id, created lazily like myEdges; the root's record is
        /// never stored here.
        /// </summary>
        private Hashtable myVertices;
        /// <summary>
        /// Record for the constructor's root vertex; getPithyVertex matches it before the table, so
        /// it is found by id without being counted.
        /// </summary>
        private PithyVertex myRoot;

        public virtual bool Empty
        {
            get
            {
                // Only the vertex table is counted, so a structure holding nothing but its root
                // reports Empty.
                return VerticesAmount == 0;
            }
            
        }

        public virtual int VerticesAmount
        {
            get
            {
                if (myVertices == null) {
                    return 0;
                }
                return myVertices.Count;
            }
            
        }

        public virtual int EdgesAmount
        {
            get
            {
                if (myEdges == null) {
                    return 0;
                }
                return myEdges.Count;
            }
            
        }


        /// <summary>
        /// Construct a new empty structure
        /// </summary>
        public PithyStructure(Vertex root)
        {
			// The root is wrapped here and never put in myVertices; a later addVertex with the
			// root's id finds this record and so never stores it in the table either.
			myRoot = new PithyVertex(root);
        }

        public virtual bool addElement(GraphElement graphElement)
        {
            if (graphElement == null)
                return false;
            // Anything that is not a Vertex is cast to Edge and handled by addEdge.
            if (!(graphElement is Vertex))
                return addEdge((Edge) graphElement);
            return addVertex((Vertex) graphElement);
        }

        public virtual bool addVertex(Vertex vertex)
        {
            if (vertex == null)
                return false;
            GraphElementId vertexId = vertex.Id;
            if (vertexId == null)
                return false;
            PithyVertex vertexPithy = getPithyVertex(vertexId);
            if (vertexPithy == null) {
                // This vertex wasn't met before
                vertexPithy = new PithyVertex(vertex);
                putPithyVertex(vertexId, vertexPithy);
            }
            else {    // This vertex has been met before
			    // Re-adding a known vertex: the stored record keeps its original Vertex object,
			    // whose parent counts as the old one. The incoming vertex is removed from that
			    // parent's child list before being added to its current parent's list, so a re-add
			    // or a move leaves one child entry rather than piling up duplicates.
			    Vertex parent = vertexPithy.getVertex().getParent();
                GraphElementId oldParentId = parent == null
                    ? null
                    : parent.Id;
                PithyVertex oldParent = getPithyVertex(oldParentId);
                if (oldParent != null)
                    oldParent.removeChild(vertex); // vertex is out of old parent's scope
            }
            GraphElementId newParentId = vertex.getParent() == null
                ? null
                : vertex.getParent().Id;
            // A parent that is neither the root nor already stored gives null here, so the vertex
            // is stored but not listed among its parent's children, and adding the parent later
            // does not link it.
            PithyVertex newParent = getPithyVertex(newParentId);
            if (newParent != null)
                newParent.addChild(vertex);
            return true;
        }

        public virtual bool addEdge(Edge edge)
        {
            if (edge == null)
                return false;
            GraphElementId edgeId = edge.Id;
            if (edgeId == null)
                return false;
            PithyEdge edgePithyRep = getPithyEdge(edgeId);
            // An id already present counts as success and the stored edge is not replaced, even if
            // the passed object differs.
            if (edgePithyRep != null)
                // This edge is already added. Everything is allright!
                return true;
            // The edge is put in the table only after both endpoints accepted it, so a failed add
            // leaves no entry.
            if (!simulateEdgeAddition(edge))
                return false;
            edgePithyRep = new PithyEdge(edge);
            putPithyEdge(edgeId, edgePithyRep);
            return true;
        }

        private bool simulateEdgeAddition(Edge edge)
        {
            GraphElement start = edge.getStart();
            GraphElement end = edge.getEnd();
            if (start == null || end == null)
                return false;
            GraphElementId startId = start.Id;
            GraphElementId endId = end.Id;
            if (startId == null || endId == null)
                return false;
            // Endpoints are searched among vertices first, then edges; if an edge and a vertex
            // share an id, the vertex is taken.
            PithyElement startPithyRep = getPithyElement(startId);
            PithyElement endPithyRep = getPithyElement(endId);
            if (startPithyRep == null)
                return false;
            if (endPithyRep == null)
                return false;
            startPithyRep.addOutgoingEdge(edge);
            endPithyRep.addIncomingEdge(edge);
            // Neighbour links exist only between two vertex endpoints. addNeighbour skips
            // duplicates, so parallel edges leave one link each way, and a self-loop makes a
            // vertex its own neighbour.
            if (startPithyRep.isVertex() && endPithyRep.isVertex()) {
                ((PithyVertex) startPithyRep).addNeighbour((Vertex) endPithyRep.Element);
                ((PithyVertex) endPithyRep).addNeighbour((Vertex) startPithyRep.Element);
            }
            return true;
        }

        public virtual bool substituteEdge(Edge edge, Edge substitue)
        {
            if (edge == null || substitue == null)
                return false;
            // The table entry stays under the old edge's id: the old edge is unlinked, the stored
            // record then points to the substitute, and the substitute is linked in. The old edge
            // must already be stored. If linking the substitute fails, false is returned while the
            // record still holds it and neither edge is linked.
            simulateEdgeRemoval(edge);
            PithyEdge pithyEdge = getPithyEdge(edge.Id);
            pithyEdge.Edge = substitue;
            return simulateEdgeAddition(substitue);
        }

        private PithyVertex getPithyVertex(GraphElementId pithyVertexId)
        {
			if (pithyVertexId == null)
                return null;
			// The root is matched before the table, which also makes it reachable while myVertices
			// is still null.
			if (pithyVertexId.Equals(myRoot.Element.Id))
				return myRoot;
            if (myVertices == null)
                return null;
            return (PithyVertex) myVertices[pithyVertexId];
        }

        private void putPithyVertex(GraphElementId id, PithyVertex pithyVertex)
        {
            if (myVertices == null)
                myVertices = new Hashtable();
            myVertices[id] = pithyVertex;
        }

        private PithyEdge getPithyEdge(GraphElementId pithyEdgeId)
        {
            if (pithyEdgeId == null || myEdges == null)
                return null;
            return (PithyEdge) myEdges[pithyEdgeId];
        }

        public virtual void putPithyEdge(GraphElementId id, PithyEdge pithyEdge)
        {
            if (myEdges == null)
                myEdges = new Hashtable();
            myEdges[id] = pithyEdge;
        }

        public virtual PithyElement getPithyElement(GraphElementId id)
        {
            PithyElement vertexPithy = getPithyVertex(id);
            if (vertexPithy != null)
                return vertexPithy;
            return getPithyEdge(id);
        }


        public virtual Vertex getVertex(GraphElementId id)
        {
            if (id == null)
                return null;
            PithyVertex vertexPithy = getPithyVertex(id);
            if (vertexPithy != null)
                return vertexPithy.getVertex();
            return null;
        }

        public virtual Vertex getVertex()
        {
            // The Empty check also guarantees myVertices exists; the vertex returned is whichever
            // key the hash table enumerates first, not necessarily the root.
            if (Empty)
                return null;
            IEnumerator iter = myVertices.Keys.GetEnumerator();
            iter.MoveNext();
            return getVertex((GraphElementId) iter.Current);
        }

        public virtual Edge getEdge(GraphElementId id)
        {
            if (id == null)
                return null;
            PithyEdge edgePithy = getPithyEdge(id);
            if (edgePithy != null)
                return edgePithy.Edge;
            return null;
        }

        public virtual IList getIncidentEdges(GraphElementId elementId)
        {
            if (elementId == null)
                return CollectionUtil.EMPTY_LIST;
            PithyElement pithyElement = getPithyElement(elementId);
            if (pithyElement != null)
                return pithyElement.IncidentEdges;
            return CollectionUtil.EMPTY_LIST;
        }

        public virtual IList getIncomingEdges(GraphElementId elemensId)
        {
            if (elemensId == null)
                return CollectionUtil.EMPTY_LIST;
            PithyElement pithyElement = getPithyElement(elemensId);
            if (pithyElement != null)
                return pithyElement.IncomingEdges;
            return CollectionUtil.EMPTY_LIST;
        }
        public virtual IList getOutgoingEdges(GraphElementId elementId)
        {
            if (elementId == null)
                return CollectionUtil.EMPTY_LIST;
            PithyElement pithyElement = getPithyElement(elementId);
            if (pithyElement != null)
                return pithyElement.OutgoingEdges;
            return CollectionUtil.EMPTY_LIST;
        }

        public virtual IList getChildren(GraphElementId vertexId)
        {
            if (vertexId == null)
                return CollectionUtil.EMPTY_LIST;
            PithyVertex vertexPithy = getPithyVertex(vertexId);
            if (vertexPithy != null)
                return vertexPithy.Children;
            return CollectionUtil.EMPTY_LIST;
        }

        public virtual IList getIncidentVertices(GraphElementId vertexId)
        {
            if (vertexId == null)
                return CollectionUtil.EMPTY_LIST;
            PithyVertex vertexPithy = getPithyVertex(vertexId);
            // Unlike the other lookups, an unknown id gives null here rather than the empty list.
            if (vertexPithy != null)
                return vertexPithy.Neighbours;
            else
                return null;
        }

        /// <summary> remove element ant its all incident elements(except vertices even if 
        /// there are some edges of high cardinality).
        /// All removed elements are also added in removedElementsStorage if it is not null.
        /// </summary>
        /// <returns>   true in case of success, false otherwise
        /// </returns>
        public virtual bool deleteStar(GraphElementId elementId, IList removedElementsStorage)
        {
            if (elementId == null)
                return false;
            PithyElement pithyElement = getPithyElement(elementId);
            if (pithyElement == null)
                return false;
            // Edges go to deleteEdgeRootedNet, vertices to deleteVertexRootedNet; either returns
            // false if some part of the removal found nothing stored.
            if (!pithyElement.isVertex())
                return deleteEdgeRootedNet((PithyEdge) pithyElement, removedElementsStorage);
            return deleteVertexRootedNet((PithyVertex) pithyElement, removedElementsStorage);
        }

        private bool deleteIncidentEdges(GraphElementId elementId, IList removedElementsStorage)
        {
            bool result = true;
            IEnumerator edgeIter = getIncidentEdges(elementId).GetEnumerator();
            while (edgeIter.MoveNext()) {
                bool res = deleteEdgeRootedNet(getPithyEdge(((Edge) edgeIter.Current).Id), removedElementsStorage);
                // Once false, result stays false; every incident edge is still deleted because its
                // call runs before this test.
                result = result ? res : result;
            }
            return result;
        }

        private bool deleteVertexRootedNet(PithyVertex pithyVertex, IList removedElementsStorage)
        {
            // Nothing to delete counts as success; with no vertex table at all, even the root's
            // record is left untouched.
            if (pithyVertex == null || myVertices == null)
                return true;
            bool result = true;
            Vertex vert = pithyVertex.getVertex();
            // The vertex leaves its parent's child list first, so no parent still names it after
            // removal.
            PithyVertex parent = vert.getParent() == null ? null : getPithyVertex(vert.getParent().Id);
            if (parent != null) {
                // this vertex output from its parent's scope
                parent.removeChild(vert);
            }
            // Deleting all succesors of this vertex
            IList children = new ArrayList(pithyVertex.Children);
            // The index loop runs over a copy, because each child's recursion removes that
            // child from the vertex's own child list.
            for (int i = 0; i < children.Count; i++) {
                Vertex eachChild = (Vertex) children[i];
                bool res = deleteVertexRootedNet(getPithyVertex(eachChild.Id), removedElementsStorage);
                result = result ? res : result;
            }
            // update info about neighbours
            IEnumerator neighbourIter = pithyVertex.Neighbours.GetEnumerator();
            while (neighbourIter.MoveNext()) {
                Vertex eachNeighbour = (Vertex) neighbourIter.Current;
                // The vertex is skipped when it is its own neighbour through a self-loop; every
                // other neighbour drops it, keeping the relation symmetric.
                if (!eachNeighbour.Id.Equals(vert.Id))
                    getPithyVertex(eachNeighbour.Id).removeNeighbour(pithyVertex.getVertex());
            }
            // Deleting all incident egdes
            bool edgesDeleted = deleteIncidentEdges(vert.Id, removedElementsStorage);
            result = result ? edgesDeleted : result;
            object theVertexRep = myVertices[vert.Id];
            myVertices.Remove(vert.Id); // It is posible that vertex does'nt exist
            // A vertex missing from the table, such as the root, makes the result false even
            // though its links were cleared.
            result = result && (theVertexRep != null);
            // Storage fills bottom-up: for vertex A with child B and an edge e to some vertex C,
            // it gets B's edges, then B, then e, then A.
            if (removedElementsStorage != null)
                removedElementsStorage.Add(vert);
            return result;
        }

        private bool deleteEdgeRootedNet(PithyEdge pithyEdge, IList removedElementsStorage)
        {
            // A null record or empty edge table means nothing to delete and counts as success.
            if (pithyEdge == null || myEdges == null)
                return true;
            Edge edge = pithyEdge.Edge;
            // The edge is unlinked from its endpoints first, then edges ending on this edge are
            // deleted recursively, and only then is its own entry removed.
            simulateEdgeRemoval(edge);
            bool result = deleteIncidentEdges(edge.Id, removedElementsStorage);
            object edgeRep = myEdges[edge.Id];
            // remove representation of this edge from structure
            myEdges.Remove(edge.Id);
            bool wasStored = (edgeRep != null);

            // The edge is reported after the edges that ended on it.
            if (removedElementsStorage != null)
                removedElementsStorage.Add(edge);
            // Success needs both every dependent edge removed and this edge found in the table.
            if (result)
                return wasStored;
            else
                return false;
        }
        private void simulateEdgeRemoval(Edge edgeItself)
        {
            // Both endpoints must still be stored, since their records are used without a null
            // check.
            GraphElementId startId = edgeItself.getStart().Id;
            GraphElementId endId = edgeItself.getEnd().Id;
            PithyElement startPithyRep = getPithyElement(startId);
            PithyElement endPithyRep = getPithyElement(endId);
            startPithyRep.removeOutgoingEdge(edgeItself);
            endPithyRep.removeIncomingEdge(edgeItself);

            if (startPithyRep.isVertex() && endPithyRep.isVertex()) {
                // endPithyRep ceases to be incident vertex of startPithyRep(startPithyRep also).
                // If start and end have common edges, don't disconnect them logically.
                bool exist = true;  // edgeItself is not empty, cause we called simulateEdgeAddition previously;
                // start < edgeItself > end
                // Find another common edge of start and end
                IList startEdges = getIncidentEdges(startId);
                // A count of 0 means no other edge remains. The loop below is what finds a
                // shared edge when the count is 1 or more.
                if (startEdges.Count == 0)    // this edge is a unique commom one
                    exist = false;
                else {
                    exist = false;
                    // Example: if A and B share edges e1 and e2, removing e1 leaves e2 in A's list
                    // with B as its other end, so they stay neighbours; removing e2 afterwards
                    // finds no such edge and unlinks them.
                    for (int iter = 0; iter < startEdges.Count; iter++) {
                        Edge commonEdge = (Edge) startEdges[iter];
                        if (commonEdge.getAnotherEndPoint(startId).Id.Equals(endId)) {
                            // recall that edgeItself have been removed from pithy structure
                            exist = true;
                            break;
                        }
                    }
                }
                if (!exist) {
                    ((PithyVertex) startPithyRep).removeNeighbour((Vertex) endPithyRep.Element);
                    ((PithyVertex) endPithyRep).removeNeighbour((Vertex) startPithyRep.Element);
                }
            }
        }

        public virtual ICollection verticesIds()
        {
            if (myVertices == null)
                return CollectionUtil.EMPTY_LIST;
            // This is the table's live key collection, and the root is not in it.
            return myVertices.Keys;
        }

        public virtual ICollection vertices()
        {
            if (myVertices == null)
                return CollectionUtil.EMPTY_LIST;
            // A new list of the wrapped elements is built, so changing it does not touch the
            // table.
            return graphElements(myVertices.Values);
        }

        public virtual ICollection edgesIds()
        {
            if (myEdges == null)
                return CollectionUtil.EMPTY_LIST;
            return myEdges.Keys;
        }

        public virtual ICollection edges()
        {
            if (myEdges == null)
                return CollectionUtil.EMPTY_LIST;
            return graphElements(myEdges.Values);
        }

        private ArrayList graphElements(ICollection pithyElements)
        {
            ArrayList elements = new ArrayList();
            foreach (PithyElement edgePithy in pithyElements) {
                elements.Add(edgePithy.Element);
            }
            return elements;
        }

        public virtual bool containsVertex(GraphElementId vertexId)
        {
            if (vertexId == null || myVertices == null)
                return false;
            // Only the table is searched, so the root's id gives false even though getVertex finds
            // it.
            return myVertices.ContainsKey(vertexId);
        }

        public virtual bool containsEdge(GraphElementId edgeId)
        {
            if (edgeId == null || myEdges == null)
                return false;
            return myEdges.ContainsKey(edgeId);
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append("\nvertices:{");
            ObjectPrinter idPrinter = ObjectPrinter.IdedElementPrinter.Printer;
            ObjectPrinter pithyPrinter = ObjectPrinter.DefaultPrinter.Printer;
            // Entry separators are set before either map is printed, so both sections share the
            // same layout.
            CollectionUtil.setMapEntryPrintingAttributes("\n\t", " : ", " ");
            str.Append(CollectionUtil.printMap(myVertices, idPrinter, pithyPrinter));
            str.Append("}\nedges:{");
            str.Append(CollectionUtil.printMap(myEdges, idPrinter, pithyPrinter));
            str.Append("}");
            return str.ToString();
        }
    }
}
