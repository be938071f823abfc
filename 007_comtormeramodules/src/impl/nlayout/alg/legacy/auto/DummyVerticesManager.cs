/*
 * Splits every edge that spans more than one level into a chain of one-level pieces through
 * zero-size dummy vertices, and later joins the chains back. createDummyVertices enlarges the
 * vertex and edge arrays and appends one dummy and one new edge per intermediate level. The
 * original edge is kept as the first piece and some icons move to later pieces, and the arrays
 * from before the split are kept. removeDummyVertices appends each chain's routed points and icons
 * to its original edge, restores its ends and links, and puts the kept arrays back. start must
 * precede createDummyVertices, and callers read Vertices and Edges after each step.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
    /// <summary>
    /// A dummy's myLinks[0] points toward the edge's target and myLinks[1] toward its source;
    /// getOrigin and removeDummyVertices depend on this.
    /// </summary>
    public sealed class DummyVerticesManager
    {
        private const int ICONPOS_HOR_DST = 2;
        private const int ICONPOS_HOR_ANY = 3;

        private VertexL[] myVertices;
        private EdgeL[] myEdges;
        /// <summary>
        /// Arrays from before the split; removeDummyVertices puts them back.
        /// </summary>
        private VertexL[] myOldVertices;
        private EdgeL[] myOldEdges;
        /// <summary>
        /// Dummies made since start; zero makes removeDummyVertices do nothing.
        /// </summary>
        private int dummyVerticeCount;

        public VertexL[] Vertices
        {
            get { return myVertices; }
        }

        public EdgeL[] Edges
        {
            get { return myEdges; }
        }

        public int DummyVerticeCount
        {
            get { return dummyVerticeCount; }
        }

        /// <summary>
        /// Resets the count but not the kept arrays.
        /// </summary>
        public void start(VertexL[] vertices, EdgeL[] edges)
        {
            myVertices = vertices;
            myEdges = edges;
            dummyVerticeCount = 0;
        }

        /// <summary>
        /// Example: an edge from level 0 to level 3 needs two dummies, on levels 1 and 2, and two
        /// new edges; the original edge becomes the piece from 0 to 1. The new arrays copy the old
        /// ones first, so original items keep their indices and new ones fill the tail.
        /// </summary>
        public void createDummyVertices()
        {
            int dummyCount = countDummyVerticesNeed();
            if (dummyCount == 0)
            {
                return; // dummy vertices not needed
            }

            VertexL[] newVertices = new VertexL[myVertices.Length + dummyCount];
            int i;
            for (i = 0; i < myVertices.Length; i++)
            {
                newVertices[i] = myVertices[i];
            }
            myOldVertices = myVertices;
            myVertices = newVertices;

            EdgeL[] newEdges = new EdgeL[myEdges.Length + dummyCount];
            for (i = 0; i < myEdges.Length; i++)
            {
                newEdges[i] = myEdges[i];
            }
            myOldEdges = myEdges;
            myEdges = newEdges;
 
            int verticeCounterNew = 0;
            int edgeCounterNew = 0;
            for (i = 0; i < myEdges.Length - dummyCount; i++)
            {
                EdgeL edge = myEdges[i];
                VertexL src = edge.vertex1;
                VertexL dst = edge.vertex2;
                int src_level = src.level;
                int dst_level = dst.level;
                // Edges with an end at level -1 are not split, matching countDummyVerticesNeed.
                if (src_level != -1 && dst_level != -1)
                {
                    int levels = Math.Abs(src_level - dst_level);
                    if (levels > 1)
                    {
                        // step is -1 for an edge pointing to a lower level, so the chain is built
                        // from the source either way.
                        int step = dst_level > src_level ? 1: -1;
                        int level = src_level + step;
                        while (level != dst_level)
                        {
                            VertexL dummy = new VertexL();
                            dummy.Width = 0;
                            dummy.Height = 0;
                            dummy.isDummy = true;
                            dummy.level = level;
                            dummy.myLinks = new Link[2];
                            // A dummy is selected when either end of its edge is.
                            dummy.Selected = (src.Selected || dst.Selected);
                            
                            myVertices[myVertices.Length - dummyCount + verticeCounterNew] = dummy;
                            verticeCounterNew++;
                            
                            level += step;
                        }
                        
                        // biasPos is the start level of the piece that receives ICONPOS_HOR_ANY
                        // icons: the last piece for groupable edges, otherwise one near the
                        // middle. biasNeg starts the last piece, which receives ICONPOS_HOR_DST
                        // icons. Example: levels 0 to 4, not groupable, give biasPos 1 and biasNeg
                        // 3.
                        int biasPos = edge.Groupable ? dst_level - step: src_level + step * ((levels - 1) / 2);
                        int biasNeg = dst_level - step;
                        // currentIndex starts one before this edge's first dummy; at the source
                        // level src is used instead, and next reads currentIndex + 1. Example:
                        // array of 13, dummyCount 5, this chain made 2 dummies so the counter is
                        // 2, levels 3: 13 - 5 + 2 - 3 = 7, and the first dummy sits at 8.
                        int currentIndex = myVertices.Length - dummyCount + verticeCounterNew - levels;
                        level = src_level;
                        while (level != dst_level)
                        {
                            VertexL current = (level == src_level ? src : myVertices[currentIndex]);
                            VertexL next = (level == dst_level - step ? dst : myVertices[currentIndex + 1]);
                            EdgeL newEdge;
                            // The first piece reuses the original edge, keeping its identity,
                            // icons and array slot; later pieces copy its vertical flag and
                            // GroupId.
                            if (level == src_level)
                            {
                                newEdge = edge;
                            }
                            else
                            {
                                newEdge = new EdgeL();
                                newEdge.setVertical(edge.isVertical());
                                newEdge.GroupId = edge.GroupId;
                                myEdges[myEdges.Length - dummyCount + edgeCounterNew] = newEdge;
                                edgeCounterNew++;
                            }
                            newEdge.vertex1 = current;
                            newEdge.vertex2 = next;

                            Link link = null;
                            // Source and target keep their existing link for the edge, rewired to
                            // the neighbouring dummy; a dummy's outgoing link goes in slot 0 and
                            // its incoming link in slot 1.
                            if (current == src)
                            {
                                link = findLink(src, edge);
                            }
                            else
                            {
                                link = new Link();
                                current.myLinks[0] = link;
                            }
                            link.myVertex = next;
                            link.myEdge = newEdge;
                            link.iDirected = 1;
                            
                            if (next == dst)
                            {
                                link = findLink(dst, edge);
                            }
                            else
                            {
                                link = new Link();
                                next.myLinks[1] = link;
                            }
                            link.myVertex = current;
                            link.myEdge = newEdge;
                            link.iDirected = -1;
 
                            // Icons move only onto new pieces. With a span of two levels biasPos
                            // equals the source level, so ICONPOS_HOR_ANY icons stay on the
                            // original edge.
                            if (edge != newEdge)
                            {
                                if (level == biasPos || level == biasNeg)
                                {
                                    for (int j = 0; j < edge.IconCount; j++)
                                    {
                                        Icon icon = edge.getIconAt(j);
                                        int horPos = icon.HorPos;
                                        if ((horPos == ICONPOS_HOR_ANY && level == biasPos)
                                            || (horPos == ICONPOS_HOR_DST && level == biasNeg))
                                        {
                                            // j steps back because deleting shifts the later icons
                                            // down.
                                            edge.deleteIconAt(j);
                                            j--;
                                            newEdge.addIcon(icon);
                                        }
                                    }
                                }
                            }

                            level += step;
                            currentIndex += 1;
                        }
                    }
                }
            }
            // Each dummy comes with exactly one new edge, so both counters must equal dummyCount.
            if (verticeCounterNew != dummyCount || edgeCounterNew != dummyCount)
            {
                throw new SystemException("DVM001"); // assert
            }
            dummyVerticeCount += verticeCounterNew;
        }

        /// <summary>
        /// Starts from each chain's first piece, the edge whose target is a dummy and whose source
        /// is not, and follows slot 0 links toward the real target.
        /// </summary>
        public void removeDummyVertices()
        {
            if (dummyVerticeCount == 0)
            {
                return;
            }
            for (int e = 0; e < myEdges.Length; e++)
            {
                if (myEdges[e].vertex2.isDummy && !myEdges[e].vertex1.isDummy)
                {
                    EdgeL edge = myEdges[e];
                    VertexL src = edge.vertex1;
                    VertexL dst = edge.vertex2;
                    VertexL current = null;
                    VertexL lastDummy = null;
                    current = dst;
                    while (current.isDummy)
                    {
                        EdgeL bufEdge = current.myLinks[0].myEdge;
                        Point p = bufEdge.getPointAt(0);
                        Point pp = edge.getPointAt(edge.PointCount - 1);
                        // The next piece starts where the previous one ended, so its first point
                        // is added only if it differs, avoiding a duplicate.
                        if (p.X != pp.X || p.Y != pp.Y)
                        {
                            edge.addPoint(p);
                        }
                        for (int iP = 1; iP < bufEdge.PointCount; iP++)
                        {
                            edge.addPoint(bufEdge.getPointAt(iP));
                        }
                        for (int iIcon = 0; iIcon < bufEdge.IconCount; iIcon++)
                        {
                            Icon icon = bufEdge.getIconAt(iIcon);
                            edge.addIcon(icon);
                            if (icon.Segment != -1)
                            {
                                // Re-bases the segment onto the joined point list. Example: the
                                // edge has 3 points and the piece 4, sharing the first, giving 6;
                                // piece segment 1 becomes 6 - 4 + 1 = 3.
                                icon.Segment = edge.PointCount - bufEdge.PointCount + icon.Segment;
                            }
                        }
                        EdgesGroup group = bufEdge.myGroup;
                        // At most one piece of a chain may belong to a group; the original edge
                        // takes that piece's place in the group's list, and a piece missing from
                        // the list throws.
                        if (group != null)
                        {
                            if (edge.myGroup != null)
                            {
                                throw new SystemException("DVM002"); // assert
                            }
                            edge.myGroup = group;
                            EdgeL[] ges = group.myEdges;
                            int i;
                            for (i = 0; i < ges.Length; i++)
                            {
                                if (ges[i] == bufEdge)
                                {
                                    ges[i] = edge;
                                    break;
                                }
                            }
                            if (i == ges.Length)
                            {
                                throw new SystemException("DVM003"); // assert
                            }
                        }
                        lastDummy = current;
                        current = current.myLinks[0].myVertex; // Link[0] because the dummy is a dst
                    }
                    // Reconnects the real ends: the source's link and the target's link for the
                    // last piece point to each other over the original edge again.
                    edge.vertex2 = current;
                    Link link = findLink(src, edge);
                    link.myVertex = current;
                    link.myEdge = edge;
                    link = findLink(current, lastDummy.myLinks[0].myEdge);
                    link.myVertex = src;
                    link.myEdge = edge;
                }
            }
            // Puts back the arrays from before the split, dropping dummies and new pieces.
            myVertices = myOldVertices;
            myEdges = myOldEdges;
            dummyVerticeCount = 0;
        }

        /// <summary>
        /// Follows slot 1 links from a dummy toward the source until a real vertex is reached, and
        /// returns the edge of the last step, which is the original edge. Throws for a non-dummy.
        /// </summary>
        public static EdgeL getOrigin(VertexL v)
        {
            if (!v.isDummy)
            {
                throw new SystemException("DVM004"); // assert
            }
            VertexL ret;
            Link link = null;
            for (ret = v; ret.isDummy; ret = link.myVertex)
            {
                link = ret.myLinks[1];
            }
            return link.myEdge;
        }

        /// <summary>
        /// Sums span - 1 over edges whose ends both have a level and lie more than one level apart.
        /// Example: spans 1, 3 and 4 give 0 + 2 + 3 = 5.
        /// </summary>
        private int countDummyVerticesNeed()
        {
            int count = 0;
            for (int e = 0; e < myEdges.Length; e++)
            {
                VertexL v1 = myEdges[e].vertex1;
                VertexL v2 = myEdges[e].vertex2;
                int l1 = v1.level;
                int l2 = v2.level;
                if (l1 != -1 && l2 != -1)
                {
                    int l = Math.Abs(l1 - l2); // levels between
                    if (l > 1)
                    {
                        count += l - 1;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the first link of vertex that uses edge; with none, the access past the end
        /// throws IndexOutOfRangeException.
        /// </summary>
        private static Link findLink(VertexL vertex, EdgeL edge)
        {
            Link[] links = vertex.myLinks;
            int i;
            for (i = 0; i < links.Length; i++)
            {
                if (links[i].myEdge == edge)
                {
                    break;
                }
            }
            return links[i];
        }
    }
}
