using System;
using System.Collections;
using System.Drawing;

using Vertex = com.tormera.modules.nlayout.graph.Vertex;
using Edge = com.tormera.modules.nlayout.graph.Edge;

using LineSegment = com.tormera.modules.nlayout.geometry.LineSegment;
using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;

namespace com.tormera.modules.impl.nlayout.alg.tree
{
	/// <summary>
	/// Maps a tree layout onto screen axes. When the hierarchy is vertical the main axis is X and
	/// the auxiliary axis is Y, otherwise the two are swapped. Every accessor reads the orientation
	/// from the configured algorithm, so configure must run before any other call.
	/// </summary>
	public class CoordinateManager
	{
		/// <returns>
		/// the singleton
		/// </returns>
		public static CoordinateManager Manager
		{
			// Lazy creation with no locking, so two threads reaching this getter at once can each
			// build an instance.
			get
			{
				if (ourCoordinateManager == null)
				{
					ourCoordinateManager = new CoordinateManager();
				}
				return ourCoordinateManager;
			}
		}
		
		/// <summary> 
		/// the singleton
		/// </summary>
		private static CoordinateManager ourCoordinateManager;
		
		/// <summary>
		/// the tree doer
		/// </summary>
		private TreeAlgorithm myDoer;
		
		/// <summary> private c-tor to prevent instantiation outside the class
		/// 
		/// </summary>
		private CoordinateManager()
		{
		}
		
		/// <param name="treeAlgorithm">
		/// the one that uses this manager
		/// </param>
		public virtual void  configure(TreeAlgorithm treeAlgorithm)
		{
			// All later calls dereference this field, so they throw until it has been set.
			myDoer = treeAlgorithm;
		}
		
		/// <summary> sets a MAIN coordinate to a vertex location
		/// 
		/// </summary>
		/// <param name="vertex">
		/// the vertex
		/// </param>
		/// <param name="mainCoordinate">
		/// the value of the vertex's main coordinate
		/// </param>
		public virtual void  setMainCoordinateToVertex(Vertex vertex, int mainCoordinate)
		{
			if (myDoer.HierarchyIsVertical)
			{
				vertex.getDescriptor().X = mainCoordinate;
			}
			else
			{
				vertex.getDescriptor().Y = mainCoordinate;
			}
		}
		
		/// <summary> sets an AUXILIARY coordinate to a vertex location
		/// 
		/// </summary>
		/// <param name="vertex">
		/// the vertex
		/// </param>
		/// <param name="auxCoordinate">
		/// the value of the vertex's auxiliary coordinate
		/// </param>
		public virtual void  setAuxCoordinateToVertex(Vertex vertex, int auxCoordinate)
		{
			if (myDoer.HierarchyIsVertical)
			{
				vertex.getDescriptor().Y = auxCoordinate;
			}
			else
			{
				vertex.getDescriptor().X = auxCoordinate;
			}
		}
		
		/// <param name="vertex">
		/// the vertex
		/// </param>
		/// <returns>
		/// the value of its main coordinate
		/// </returns>
		public virtual int getMainCoordinateOfVertex(Vertex vertex)
		{
			return myDoer.HierarchyIsVertical?vertex.getDescriptor().X:vertex.getDescriptor().Y;
		}
		
		/// <param name="vertex">
		/// the vertex
		/// </param>
		/// <returns>
		/// the value of its auxiliary coordinate
		/// </returns>
		public virtual int getAuxCoordinateOfVertex(Vertex vertex)
		{
			return myDoer.HierarchyIsVertical?vertex.getDescriptor().Y:vertex.getDescriptor().X;
		}
		
		/// <param name="vertex">
		/// a vertex
		/// </param>
		/// <returns>
		/// a main size of the vertex
		/// </returns>
		public virtual int getMainSizeOfVertex(Vertex vertex)
		{
			return myDoer.HierarchyIsVertical?vertex.getDescriptor().Width:vertex.getDescriptor().Height;
		}
		
		/// <param name="vertex">
		/// a vertex
		/// </param>
		/// <returns>
		/// an auxiliary size of the vertex
		/// </returns>
		public virtual int getAuxSizeOfVertex(Vertex vertex)
		{
			return myDoer.HierarchyIsVertical?vertex.getDescriptor().Height:vertex.getDescriptor().Width;
		}
		
		/// <param name="point">
		/// a point
		/// </param>
		/// <returns>
		/// a main coordinate of the point
		/// </returns>
		public virtual int getMainCoordinateOfPoint(Point point)
		{
			return myDoer.HierarchyIsVertical?point.X:point.Y;
		}
		
		/// <param name="point">
		/// the point
		/// </param>
		/// <returns>
		/// the auxilary coordinate of the point
		/// </returns>
		public virtual int getAuxCoordinateOfPoint(Point point)
		{
			return myDoer.HierarchyIsVertical?point.Y:point.X;
		}
		
		/// <summary> sets an auxiliary coordinate of a point
		/// 
		/// </summary>
		/// <param name="point">
		/// the point to set the coordinate
		/// </param>
		/// <param name="coordinate">
		/// the value of coordinate
		/// </param>
		public virtual void  setAuxCoordinateToPoint(ref Point point, int coordinate)
		{
			if (myDoer.HierarchyIsVertical)
			{
				point.Y = coordinate;
			}
			else
			{
				point.X = coordinate;
			}
		}
		
		/// <summary> returns an amendment to a given collection of vertices's auxilary location,
		/// the meaning of the amendment dependes upon the align
		/// 
		/// 
		/// </summary>
		/// <param name="children">
		/// a collection of the children
		/// </param>
		/// <returns>
		/// an amendment
		/// 
		/// 
		/// </returns>
		public virtual int getAuxSizeAmendment(IList children)
		{
			// An empty list or VertexAlign 0 gives no amendment, and the loop below is skipped.
			if (children.Count == 0)
				return 0;
			if (myDoer.VertexAlign == 0)
				return 0;
			
			int maxAuxSize = 0;
			for (int i = 0; i < children.Count; i++)
			{
				Vertex child = (Vertex) children[i];
				int childAuxSize = getAuxSizeOfVertex(child);
				if (childAuxSize > maxAuxSize)
				{
					maxAuxSize = childAuxSize;
				}
			}
			
			// Align 1 gives half the largest child aux size and any other non-zero align gives the
			// full size. For child aux sizes 30 and 50, align 1 gives 25 and align 2 gives 50.
			if (myDoer.VertexAlign != 1)
				return maxAuxSize;
			return maxAuxSize / 2;
		}
		
		/// <summary> sets a main coordinate of the given vertex,
		/// shift the given coordinate by main size of the vertex + align distance (horisintal or vertical)
		/// and return the result
		/// </summary>
		/// <param name="vertex">
		/// the vertex
		/// </param>
		/// <param name="mainCoordinate">
		/// a given main coordinate
		/// </param>
		/// <returns>
		/// a result
		/// </returns>
		public virtual int setMainCoordinate(Vertex vertex, int mainCoordinate)
		{
			setMainCoordinateToVertex(vertex, mainCoordinate);
			// Returns the next free main coordinate. The gap is MinHorDist when the hierarchy is
			// vertical, because the main axis is then X. For example, 100 + width 40 + gap 10
			// gives 150.
			return mainCoordinate + getMainSizeOfVertex(vertex) + (myDoer.HierarchyIsVertical?myDoer.MinHorDist:myDoer.MinVertDist);
		}
		
		/// <summary>
		/// Places the vertex so that the given coordinate is its top (align 0), its centre (align
		/// 1) or its bottom (align 2) on the auxiliary axis. Returns the coordinate just past the
		/// vertex plus the aux gap.
		/// </summary>
		public virtual int setAuxiliaryCoordinate(Vertex vertex, int topAuxCoodrinate)
		{
			int auxSizeOfVertex = getAuxSizeOfVertex(vertex);
			
			int topCoodrinateAmendment = 0;
			
			if (myDoer.VertexAlign == 1)
				topCoodrinateAmendment = auxSizeOfVertex / 2;
			else if (myDoer.VertexAlign == 2)
				topCoodrinateAmendment = auxSizeOfVertex;
			
			setAuxCoordinateToVertex(vertex, topAuxCoodrinate - topCoodrinateAmendment);
			// This re-reads the coordinate actually stored, so the amendment is included. With top
			// 100, aux size 40, align 1 and gap 20, the vertex sits at 80 and the method returns
			// 140.
			return getAuxCoordinateOfVertex(vertex) + auxSizeOfVertex + (myDoer.HierarchyIsVertical?myDoer.MinVertDist:myDoer.MinHorDist);
		}
		
		/// <summary> calculates a main coordinated of the given(parent) vertex based upon the given one
		/// </summary>
		/// <param name="parent">
		/// a vertex for which to calculate
		/// </param>
		/// <param name="children">
		/// already layouted(placed) children of the mentioned vertex
		/// </param>
		/// <param name="mainCoordinate">
		/// an additional source
		/// 
		/// 
		/// </param>
		public virtual int calculateParentMainCoordinate(Vertex parent, IList children, int mainCoordinate)
		{
			// Only the middle child (odd count) or the middle two children (even count) decide
			// where the parent goes, not the whole span of children. An empty list makes
			// children[0] throw.
			int minimalMainCoordinate = System.Int32.MaxValue;
			int maximalMainCoordinate = System.Int32.MinValue;
			
			int countOfChildren = children.Count;
			
			// For 4 children the indices are 2 and 1. For 3 children the index is 1.
			int[] parentsToUseForCorrection = new int[(countOfChildren % 2 == 0)?2:1];
			parentsToUseForCorrection[0] = countOfChildren / 2;
			if (countOfChildren % 2 == 0)
			{
				parentsToUseForCorrection[1] = parentsToUseForCorrection[0] - 1;
			}
			
			// processing children
			for (int i = 0; i < parentsToUseForCorrection.Length; i++)
			{
				Vertex child = (Vertex) children[parentsToUseForCorrection[i]];
				int childMainCoodinate = getMainCoordinateOfVertex(child);
				int childMainSize = getMainSizeOfVertex(child);
				minimalMainCoordinate = System.Math.Min(minimalMainCoordinate, childMainCoodinate);
				maximalMainCoordinate = System.Math.Max(maximalMainCoordinate, childMainCoodinate + childMainSize);
			}
			
			// now parent
			int parentMainSize = getMainSizeOfVertex(parent);
			
			// This is the slack between the span of the middle children and the parent's size,
			// which can be negative. For a span of 100..160 and a parent size 20, the slack is 40
			// and the parent is placed at 120.
			int parentMainCoordinate = (maximalMainCoordinate - minimalMainCoordinate) - parentMainSize;
			setMainCoordinate(parent, minimalMainCoordinate + parentMainCoordinate / 2);
			// Returns the furthest main extent reached so far, so a running maximum passed in is
			// never reduced.
			return System.Math.Max(mainCoordinate, getMainCoordinateOfVertex(parent) + parentMainSize);
		}
		
		/// <summary> sorts the incident edges of the root(inpsected vertex) according to 
		/// parity of coordinates,
		/// i.e   min(vertexinspected.main_coordinate, another_end.main_coordinate) shows where the edge goes in
		/// 
		/// </summary>
		/// <param name="incEdges">
		/// the edges to sort
		/// </param>
		/// <param name="root">
		/// the given root
		/// </param>
		/// <param name="left">
		/// the are of incident edges which go to smaller coordinates
		/// </param>
		/// <param name="right">
		/// the area form incident edges which go to bigger coordinates
		/// </param>
		public virtual void  sortEdgeAccordingToMainCoordinate(IList incEdges, Vertex root, IList left, IList right)
		{
			if (incEdges.Count == 0)
				return ;
			
			com.tormera.modules.nlayout.identification.GraphElementId rootId = root.Id;
			int rootMainCoordinate = getMainCoordinateOfVertex(root);
			
			for (int i = 0; i < incEdges.Count; i++)
			{
				Edge currentEdge = (Edge) incEdges[i];
				
				// Only loop-free edges with an empty body are sorted here. Edges that already have
				// a route are left out of both lists.
				if (currentEdge.Loop || !currentEdge.Body.Empty)
					continue;
				
				Vertex anotherEnd = (Vertex) currentEdge.getAnotherEndPoint(rootId);
				int anotherEndMainCoordinate = getMainCoordinateOfVertex(anotherEnd);

                // The other end's main coordinate is compared with the root's main coordinate.
                if (anotherEndMainCoordinate < rootMainCoordinate)
					insertToList(currentEdge, anotherEndMainCoordinate, left, rootId);
				else
					insertToList(currentEdge, anotherEndMainCoordinate, right, rootId);
			}
		}
		
		/// <summary> inserts the given edge to the given list; the order in the list is such
		/// that the coordinate of other edge go bigger and bigger
		/// </summary>
		/// <param name="edgeToInsert">
		/// the edge to insert
		/// </param>
		/// <param name="mainCoordinate">
		/// the main coordinate of the another end
		/// </param>
		/// <param name="listToInsertIn">
		/// the targer list
		/// </param>
		/// <param name="rootId">
		/// the id of the root
		/// </param>
		private void  insertToList(Edge edgeToInsert, int mainCoordinate, IList listToInsertIn, com.tormera.modules.nlayout.identification.GraphElementId rootId)
		{
			int size = listToInsertIn.Count;
			int i = 0;
			// Finds the first edge whose far end is at or beyond the new coordinate. An equal
			// value is inserted before the existing entry, which keeps the list ascending.
			for (; i < size; i++)
			{
				Edge currentEdgeInList = (Edge) listToInsertIn[i];
				
				Vertex anotherEndOfCurrentEdge = (Vertex) currentEdgeInList.getAnotherEndPoint(rootId);
				
				int anotherEndCoordinateOfCurrentEdge = getMainCoordinateOfVertex(anotherEndOfCurrentEdge);
				
				if (mainCoordinate <= anotherEndCoordinateOfCurrentEdge)
				{
					break;
				}
			}

            if (i == size)
            {
                listToInsertIn.Add(edgeToInsert);
            }
            else
            {
                listToInsertIn.Insert(i, edgeToInsert);
            }
		}

        /// <summary> returns an attach point of incoming edge to root base upon values of
        /// </summary>
        /// <param name="edgeIsLeft">
        /// the ccordinate of the edge another end
        /// </param>
        /// <param name="root">
        /// the root of tree
        /// </param>
        /// <param name="allIncEdges">
        /// all edges incident to root
        /// </param>
        /// <returns> a point representding the attach point of the edge to the root
        /// </returns>
        public virtual Point getRootAttach(bool edgeIsLeft, Vertex root, IList allIncEdges)
        {
            // Picks which side of the root's box the edge attaches to, using the side codes
            // understood by BoxInfo. Left and right give different sides, and the codes depend on
            // the orientation.
            sbyte rootAttachSide;
            if (myDoer.HierarchyIsVertical)
            {
                rootAttachSide = edgeIsLeft ? BoxInfo.LEFT_SIDE : BoxInfo.RIGHT_SIDE;
            }
            else
            {
                rootAttachSide = edgeIsLeft ? BoxInfo.TOP_SIDE : BoxInfo.BOTTOM_SIDE;
            }

            Rectangle rootBounds = root.getBoundsTo(Rectangle.Empty);
            LineSegment baseLine = BoxInfo.getSideLineTo(rootBounds, rootAttachSide, new LineSegment());
            int rootAttachSideConstantCoordinateValue = BoxInfo.getSideConstantCoordinateValue(rootBounds, rootAttachSide);

            for (int i = 0; i < allIncEdges.Count; i++)
            {
                Edge currentEdge = (Edge) allIncEdges[i];
                // Only edges that already have a routed body can occupy the side, so unrouted and
                // loop edges are skipped.
                if (currentEdge.Loop || currentEdge.Body.Empty)
                {
                    continue;
                }

                Point attachPoint = getAttachPoint(currentEdge, root.Id);

                // Only attach points lying on this side of the root and inside the free segment
                // shrink it. Each one lowers Max, which moves the new point below every occupied
                // point.
                if (attachPoint.IsEmpty || getMainCoordinateOfPoint(attachPoint) != rootAttachSideConstantCoordinateValue)
                {
                    continue;
                }

                int auxValue = getAuxCoordinateOfPoint(attachPoint);
                if (!baseLine.segmentContainsPoint(auxValue))
                {
                    continue;
                }

                baseLine.Max = System.Math.Min(auxValue, baseLine.Max);
            }
            // Backs off 4 units from Max, or half the length for segments of 8 or less. A length
            // of 6 gives 3, and a length of 20 gives 4.
            int correctionConstant = (int) ((baseLine.Length > 8)?4:baseLine.Length / (double)2);
            return myDoer.HierarchyIsVertical ? new Point(rootAttachSideConstantCoordinateValue, (int)(baseLine.Max - correctionConstant)) :
                                                new Point((int)(baseLine.Max - correctionConstant), rootAttachSideConstantCoordinateValue);
        }

        /// <summary>
        /// Returns Point.Empty when the body has no core segment. Callers treat Empty as "no attach
        /// point", so a real point at (0,0) is skipped as well.
        /// </summary>
        private System.Drawing.Point getAttachPoint(Edge edge, com.tormera.modules.nlayout.identification.GraphElementId inspectedVertexId)
        {
            if (edge.startsWith(inspectedVertexId))
            {
                // out point of the first core segment
                com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine firstSegment = edge.Body.FirstCoreSegment;
                if (firstSegment != null)
                {
                    return firstSegment.OutPoint;
                }
                return Point.Empty;
            }

            // in point of the last core segment
            com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine lastSegment = edge.Body.LastCoreSegment;
            if (lastSegment != null)
            {
                return lastSegment.InPoint;
            }
            return Point.Empty;
        }

        /// <summary> returns an attach point of the edge to the anotherEnd on the base of comparing the 
        /// given coordiante to the optimal location of the edge coordinate
        /// 
        /// </summary>
        /// <param name="edgeIsLeft">
        /// the ccordinate of the edge another end
        /// </param>
        /// <param name="anotherEnd">
        /// another end of the vertex
        /// </param>
        /// <returns> a point representding the attach point
        /// </returns>
        public virtual Point getAnotherEndAttach(bool edgeIsLeft, Vertex anotherEnd)
        {
            // The other end always takes the same side, and the side depends only on orientation,
            // not on edgeIsLeft.
            sbyte ourVertexAttachSide = myDoer.HierarchyIsVertical ? BoxInfo.TOP_SIDE : BoxInfo.LEFT_SIDE;
            com.tormera.modules.nlayout.identification.GraphElementId anotherEndId = anotherEnd.Id;

            IList anotherEndincEdges = anotherEnd.ParentGraph.getIncidentEdges(anotherEndId);

            Rectangle anotherEndBounds = anotherEnd.getBoundsTo(Rectangle.Empty);
            int anotherEndAuxSideCoordinate = BoxInfo.getSideConstantCoordinateValue(anotherEndBounds, ourVertexAttachSide);
            LineSegment available = BoxInfo.getSideLineTo(anotherEndBounds, ourVertexAttachSide, new LineSegment());

            for (int i = 0; i < anotherEndincEdges.Count; i++)
            {
                Edge currentEdge = (Edge) anotherEndincEdges[i];
                if (currentEdge.Loop || currentEdge.Body.Empty)
                {
                    continue;
                }

                Point attachPoint = getAttachPoint(currentEdge, anotherEndId);

                if (attachPoint.IsEmpty || getAuxCoordinateOfPoint(attachPoint) != anotherEndAuxSideCoordinate)
                {
                    continue;
                }

                int mainValue = getMainCoordinateOfPoint(attachPoint);
                if (!available.segmentContainsPoint(mainValue))
                {
                    continue;
                }

                // Left edges pull Max down and right edges push Min up, so the new point avoids
                // the attach points already on that side.
                if (edgeIsLeft)
                {
                    available.Max = System.Math.Min(available.Max, mainValue);
                }
                else
                {
                    available.Min = System.Math.Max(available.Min, mainValue);
                }
            }

            int correctionConstant = (int) ((available.Length > 8)?4:available.Length / (double)2);
            // Left edges back off below Max, right edges move on past Min.
            correctionConstant *= edgeIsLeft ? -1 : 1;

            int attachMainCoordinate = (int) ((edgeIsLeft ? available.Max : available.Min) + correctionConstant);

            return myDoer.HierarchyIsVertical ? new Point(attachMainCoordinate, anotherEndAuxSideCoordinate) :
                                                new Point(anotherEndAuxSideCoordinate, attachMainCoordinate);
        }
		
		/// <summary> calculates a bend base on the two given attach points
		/// 
		/// </summary>
		/// <param name="rootAttach">
		/// an attach point of the edge to the root of tree
		/// </param>
		/// <param name="anotherEndAttach">
		/// an attach point of the edge to its another end
		/// </param>
		/// <returns>
		/// 
		/// </returns>
		public virtual Point getBend(Point rootAttach, Point anotherEndAttach)
		{
			// The bend takes one coordinate from each attach point, so both legs are
			// axis-parallel. Which corner is used depends on which end lies further along the axis
			// being compared.
			if (myDoer.HierarchyIsVertical)
			{
				if (anotherEndAttach.Y > rootAttach.Y)
					return new Point(anotherEndAttach.X, rootAttach.Y);
				else
					return new Point(rootAttach.X, anotherEndAttach.Y);
			}
			else
			{
				if (anotherEndAttach.X > rootAttach.X)
					return new Point(rootAttach.X, anotherEndAttach.Y);
				else
					return new Point(anotherEndAttach.X, rootAttach.Y);
			}
		}
		
		/// <summary> calculates a bend for new edge given a tree edge, the other end of which is child;
		/// the value of one the coordinate of the bend is equial to a value of attach point of
		/// current edge, and the value of the another one is min(obstacleLocation, bendforRoot);
		/// </summary>
		/// <param name="edge">
		/// the tree edge
		/// </param>
		/// <param name="obstacleLocation">
		/// the location of the opstacle to consider while calculating a bend
		/// </param>
		/// <param name="child">
		/// the child
		/// </param>
		/// <returns>
		/// 
		/// </returns>
		public virtual Point getBendForTreeEdge(Edge edge, ref Point obstacleLocation, Vertex child)
		{
			Point attachPoint = getAttachPoint(edge, child.Id);

			// Writes back through ref, so the caller's obstacle location keeps the smaller aux
			// value for the next tree edge.
			setAuxCoordinateToPoint(ref obstacleLocation, System.Math.Min(getAuxCoordinateOfPoint(obstacleLocation), getAuxCoordinateOfVertex(child)));
			
			if (!myDoer.HierarchyIsVertical)
			{
				return new Point(obstacleLocation.X, attachPoint.Y);
			}
			else
			{
				return new Point(attachPoint.X, obstacleLocation.Y);
			}
		}
		
		/// <summary> given a point and a list of bends upadets the point's auxilary coordinate and 
		/// all coordinates of bends in the list to the minimal auxilary coordinate of bends
		/// </summary>
		/// <param name="bendUpToDate">
		/// the point to update
		/// </param>
		/// <param name="bendsToUpdate">
		/// the list of bends to update
		/// </param>
		public virtual void  updateBend(ref Point bendUpToDate, IList bendsToUpdate)
		{
			// With an empty list the minimum stays at Int32.MaxValue, so the guard below leaves
			// every point unchanged.
			int minAuxFromBends = System.Int32.MaxValue;
			for (int i = 0; i < bendsToUpdate.Count; i++)
			{
				minAuxFromBends = System.Math.Min(minAuxFromBends, getAuxCoordinateOfPoint((Point) bendsToUpdate[i]));
			}
			
			if (bendsToUpdate.Count > 0)
			{
				for (int i = 0; i < bendsToUpdate.Count; i++)
				{			
                    Point newBendLocation = (Point) bendsToUpdate[i];
                    setAuxCoordinateToPoint(ref newBendLocation, minAuxFromBends);
                    // Point is a value type, so the modified copy must be stored back into the
                    // list.
                    bendsToUpdate[i] = newBendLocation;
				}
				setAuxCoordinateToPoint(ref bendUpToDate, minAuxFromBends);
			}
		}
		
		/// <summary> reverses the component; in other words, given a component, starting
		/// at cc.main=0 this method walks through all connected component components
		/// and map makes the main coordinate of each shape equal to maxMain - curMain;
		/// 
		/// </summary>
		/// <param name="connectedComponent">
		/// the connected component to reverse
		/// </param>
		public virtual void  reverseComponent(com.tormera.modules.nlayout.graph.GraphSubset connectedComponent)
		{
			Rectangle brdrBounds = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.calculateCumulativeBounds(connectedComponent.getCollection(com.tormera.modules.nlayout.graph.GraphSubset.BODY), Rectangle.Empty);
		
			// Mirrors about the centre of the component bounds, using max = size + 2 * origin. A
			// shape at aux x with size s moves to max - x - s, so the whole component stays within
			// the same bounds.
			int maxCoordinate = myDoer.HierarchyIsVertical?(brdrBounds.Height + 2 * brdrBounds.Y):(brdrBounds.Width + 2 * brdrBounds.X);
					
			for (IEnumerator iter = connectedComponent.getCollection(com.tormera.modules.nlayout.graph.GraphSubset.SHAPE).GetEnumerator(); iter.MoveNext(); )
			{
				com.tormera.modules.nlayout.graph.Vertex current = (com.tormera.modules.nlayout.graph.Vertex) iter.Current;
				// Despite the summary, only auxiliary coordinates are mirrored here, both for
				// shapes and for the edge points below.
				setAuxCoordinateToVertex(current, maxCoordinate - getAuxCoordinateOfVertex(current) - getAuxSizeOfVertex(current));
			}
			
			for (IEnumerator iter = connectedComponent.getCollection(com.tormera.modules.nlayout.graph.GraphSubset.EDGE).GetEnumerator(); iter.MoveNext(); )
			{
				com.tormera.modules.nlayout.graph.Edge current = (com.tormera.modules.nlayout.graph.Edge) iter.Current;
				
				for (IEnumerator iter2 = current.Body.coreSegments().GetEnumerator(); iter2.MoveNext(); )
				{
					com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine currentSeg = (com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine) iter2.Current;
					if (currentSeg != null)
					{
                        Point outPointLocation = currentSeg.OutPoint;
						// Empty points mean "unset" and are left alone, so a real point at (0,0)
						// is also never mirrored.
						if (!outPointLocation.IsEmpty)
						{
                            setAuxCoordinateToPoint(ref outPointLocation, maxCoordinate - getAuxCoordinateOfPoint(outPointLocation));
                            currentSeg.OutPoint = outPointLocation;
						}
						
                        Point inPointLocation = currentSeg.InPoint;
						if (!inPointLocation.IsEmpty)
						{
                            setAuxCoordinateToPoint(ref inPointLocation, maxCoordinate - getAuxCoordinateOfPoint(inPointLocation));
                            currentSeg.InPoint = inPointLocation;
						}
					}
				}
			}
		}
	}
}
