/*
 * Groups graph vertices and edges under one id, storing each by its own id in a sorted list, and
 * acts on them as a unit. Adding a vertex also writes the group's id into the vertex's
 * SVertexInfo, so every vertex added here must carry an SVertexInfo as its Data. Merging copies
 * one group into another, and moving shifts all vertex positions and edge routes by one vector.
 * Bounds covers only the vertices.
 */
using System.Collections;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using System.Drawing;
using System.Text;

namespace com.tormera.modules.impl.nlayout.alg.old.structure
{
    public class SGraphSubset
    {
        public virtual GraphElementId Id
        {
            get
            {
                return myId;
            }
            
        }
        public virtual IEnumerator VerticesIds
        {
            get
            {
                return myVertices.Keys.GetEnumerator();
            }
            
        }
        public virtual IEnumerator EdgesIds
        {
            get
            {
                return myEdges.Keys.GetEnumerator();
            }
            
        }
        /// <summary>
        /// Unions the bounds of each vertex's SVertexInfo and ignores edges. A subset with no
        /// vertices yields Rectangle.Empty.
        /// </summary>
        public virtual Rectangle Bounds
        {
            get
            {
                if (myVertices.Count == 0)
                    return Rectangle.Empty;
                Rectangle returnedBounds = Rectangle.Empty;
                IEnumerator verticesIterator = VerticesIds;
                while (verticesIterator.MoveNext())
                {
                    Vertex vertex = (Vertex) myVertices[verticesIterator.Current];
                    SVertexInfo vertexInfo = (SVertexInfo) vertex.Data;
                    Rectangle vertexBounds = vertexInfo.Bounds;
                    // A running rectangle equal to Rectangle.Empty counts as unset, so the next
                    // vertex's bounds replace it instead of being joined to it.
                    if (returnedBounds.IsEmpty)
                        returnedBounds = vertexBounds;
                    else
                        com.tormera.modules.nlayout.geometry.BoxInfo.joinBoxes(returnedBounds, vertexBounds, ref returnedBounds);
                }
                return returnedBounds;
            }
            
        }
        public virtual int EdgesAmount
        {
            get
            {
                return myEdges.Count;
            }
            
        }
        public virtual int VerticesAmount
        {
            get
            {
                return myVertices.Count;
            }
            
        }
        private GraphElementId myId;
        /// <summary>
        /// Both lists are keyed by element id, so SortedList needs ids that can be compared with
        /// each other. Enumeration runs in ascending id order, and storing an id that is already
        /// present replaces the earlier element instead of throwing.
        /// </summary>
        private SortedList myVertices = new SortedList();
        private SortedList myEdges = new SortedList();

        public SGraphSubset(GraphElementId componentId)
        {
            myId = componentId;
        }

        /// <summary>
        /// Also sets the vertex's SVertexInfo.CCId to this subset's id, so a vertex that belonged
        /// to another subset is retagged. A Data that is not an SVertexInfo makes the cast throw.
        /// </summary>
        public virtual void  addVertex(Vertex vertex)
        {
            myVertices[vertex.Id] = vertex;
            ((SVertexInfo) vertex.Data).CCId = myId;
        }
        
        public virtual void  addEdge(Edge edge)
        {
            myEdges[edge.Id] = edge;
        }
        
        public virtual Vertex getVertex(GraphElementId vertexId)
        {
            return (Vertex) myVertices[vertexId];
        }
        
        public virtual Edge getEdge(GraphElementId edgeId)
        {
            return (Edge) myEdges[edgeId];
        }
        
        /// <summary>
        /// Copies every vertex and edge of the other subset into this one and retags those vertices
        /// with this id. Where both subsets hold the same id, the other subset's element wins. The
        /// other subset itself is not emptied.
        /// </summary>
        public virtual void  merge(SGraphSubset anotherGraphSubset)
        {
            IEnumerator verticesIds = anotherGraphSubset.VerticesIds;
            while (verticesIds.MoveNext())
            {
                addVertex(anotherGraphSubset.getVertex((GraphElementId) verticesIds.Current));
            }
            verticesIds = anotherGraphSubset.EdgesIds;
            while (verticesIds.MoveNext())
            {
                addEdge(anotherGraphSubset.getEdge((GraphElementId) verticesIds.Current));
            }
        }
        
        /// <summary>
        /// Each vertex moves through SVertexInfo.move, and its descriptor is then set to the
        /// resulting RealX and RealY. Edges are shifted by the same vector, with X and Y exchanged
        /// when ourHierarchyDirection is false.
        /// </summary>
        public virtual void  move(ref Point moveVector)
        {
            IEnumerator verticesIds = myVertices.Keys.GetEnumerator();
            while (verticesIds.MoveNext())
            {
                Vertex vertex = (Vertex) myVertices[verticesIds.Current];
                SVertexInfo vertexInfo = (SVertexInfo) vertex.Data;
                vertexInfo.move(moveVector);
                vertex.getDescriptor().setPosition(vertexInfo.RealX, vertexInfo.RealY);
            }
            // Because moveVector is passed by ref, the exchange is seen by the caller: (5, 2)
            // comes back as (2, 5). It has to come after the vertex loop, which needs the vector
            // before the exchange.
            if (!SugiyamaAlgorithm.ourHierarchyDirection)
            {
                int deltaX = moveVector.X;
                moveVector.X = moveVector.Y;
                moveVector.Y = deltaX;
            }
            verticesIds = myEdges.Keys.GetEnumerator();
            while (verticesIds.MoveNext())
            {
                Edge edge = (Edge) myEdges[verticesIds.Current];
                edge.applyParallelTranslation(moveVector.X, moveVector.Y);
            }
        }
        
        /// <summary>
        /// Ids appear in ascending order, and each one is followed by ", ", including the last.
        /// </summary>
        public override System.String ToString()
        {
            System.Text.StringBuilder returnedValue = new System.Text.StringBuilder("SGraphSubset (");
            returnedValue.Append(myId);
            returnedValue.Append("):");
            returnedValue.Append("[\n\tvertices: ");
            IEnumerator it = VerticesIds;
            while (it.MoveNext())
            {
                returnedValue.Append(it.Current);
                returnedValue.Append(", ");
            }
            returnedValue.Append("\n\tedges: ");
            it = EdgesIds;
            while (it.MoveNext())
            {
                returnedValue.Append(it.Current);
                returnedValue.Append(", ");
            }
            returnedValue.Append("\n ]\n");
            return returnedValue.ToString();
        }
    }
}
