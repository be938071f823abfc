using System;
using System.Collections;
using System.Drawing;
using System.Text;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using Rectangle = System.Drawing.Rectangle;


namespace com.tormera.modules.impl.nlayout.graph.edge
{
	/// <summary>
	/// Title: SmartEdgeBody.
	/// </summary>
    public class SmartEdgeBody : SimpleEdgeBodyImpl
	{
		public SmartEdgeBody(Edge parentEdge, ArrayList bodyStructure)
			: base(parentEdge, bodyStructure)
		{
		}

		/// <summary>
		/// Only delegates. bendShapeAround calls the base version directly after rebuilding the
		/// body.
		/// </summary>
		public override void updateOneEndQuietly(bool updateStart)
		{
			base.updateOneEndQuietly(updateStart);
		}

        /// <summary>
		/// tries to bend the edge around source shape of embracing assignment
		/// </summary>
		/// <returns>True if success</returns>
		protected internal virtual bool bendShapesAround()
		{
			// A side-affixed end is bent around its parent shape, except when that parent is the
			// edge's own parent. Returns false when neither end is side-affixed.
			bool sourceIsGroup = myParentEdge.startIsVertex() && 
				VertexUtil.getVertexUtil().isSideAffixed(((Vertex)myParentEdge.getStart()).getDescriptor());
			bool targetIsGroup = myParentEdge.endIsVertex() &&
				VertexUtil.getVertexUtil().isSideAffixed(((Vertex)myParentEdge.getEnd()).getDescriptor());
			// the following condition means that the edge should not be bended
			// around, especially its shape, because the edge has extra points
			// supporting assignment
			GraphElementId rootVertexId = myParentEdge.getParent().Id;
			if((sourceIsGroup && myParentEdge.getStart().getParent().Id.Equals(rootVertexId))
				|| (targetIsGroup && myParentEdge.getEnd().getParent().Id.Equals(rootVertexId)))
			{
				return false;
			}
			if(sourceIsGroup)
			{
				if(targetIsGroup)
				{
					return bendBothShapesAround();
				}
				else
				{
					return bendShapeAround(true);
				}
			}
			else
			{
				if(targetIsGroup)
				{
					return bendShapeAround(false);
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// tries to bend the edge around source or target shape of embracing assignment
		/// </summary>
		/// <param name="startsWithSAV">true if the edge starts with sa-vertex</param>
		/// <returns>true if success</returns>
		private bool bendShapeAround(bool startsWithSAV)
		{
            // Everything appended below is flushed in the finally block, so early false returns
            // are logged too.
            StringBuilder logBuffer = LoggingCenter.createBuffer(LoggingCenter.EdgeBodyCalculationLogger, 0);
            Rectangle shapeRect = Rectangle.Empty;

			// The cast requires the bent end to be a Vertex with a non-null parent.
			// bendShapesAround calls this only for side-affixed vertex ends.
			Vertex saVertex = (Vertex) (startsWithSAV ? myParentEdge.getStart() : myParentEdge.getEnd());
			Vertex shape = saVertex.getParent();
			shapeRect = new Rectangle(shape.getDescriptor().X, shape.getDescriptor().Y,
				shape.getDescriptor().Width, shape.getDescriptor().Height);
			// The new route starts at the centre of these bounds, using integer halves: (10, 20,
			// 7, 5) gives (13, 22).
			Rectangle saVertexRect = saVertex.getBoundsTo(Rectangle.Empty);

            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, logBuffer);
            LoggingCenter.appendToBuffer("edge : ", myParentEdge, logBuffer);
            LoggingCenter.appendToBuffer("starts with : " + startsWithSAV, logBuffer);
            LoggingCenter.appendToBuffer("shape to avoid", shapeRect, logBuffer);
            LoggingCenter.appendToBuffer("sa-vertex shape", saVertexRect, logBuffer);

			// Edge start point
            Point edgeStart = new Point(saVertexRect.X + saVertexRect.Width / 2, saVertexRect.Y + saVertexRect.Height / 2);

			// Check whether we have place between sa-vertex perimeter and target shape. If not - do nothing
			sbyte attachSide = VertexUtil.getVertexUtil().getAttachSide(saVertex, shape);
			
			// Get basic index of swapping coord (by X or by Y)
			bool xOrYCoord = BoxInfo.getSideVariableCoordinate(attachSide);
			
			LineSegment segment = new LineSegment();

			ArrayList bodySegments = new ArrayList();
			// This works on a copy. myBodySegments is replaced only near the end, so any early
			// false return leaves the edge body untouched.
			bodySegments.AddRange(segments());
			try
			{
                Point edgeEnd = Point.Empty;

				if(startsWithSAV)
				{
					// find last edge segment intersecting the shape
					for(int i = bodySegments.Count - 1; i > -1; i--)
					{
						// The scan continues downward after each removal. edgeEnd therefore ends
						// up as the InPoint of the lowest-index segment crossing the shape, and
						// that segment and all after it are dropped.
						EdgeSegmentLine lineSegment = (EdgeSegmentLine) bodySegments[i];
						if(lineSegment.intersectsWithRectangle(shapeRect))
						{
							edgeEnd = lineSegment.InPoint;
							// clear first part of the edge (while edge will not be intersected with shape)
							for(int j = bodySegments.Count - 1; j >= i; j--)
							{
								bodySegments.RemoveAt(j);
							}
						}
					}
				}
				else
				{
					//sav starts this edge
					for(int i = 0; i < bodySegments.Count; i++)
					{
						EdgeSegmentLine lineSegment = (EdgeSegmentLine) bodySegments[i];
						if(lineSegment.intersectsWithRectangle(shapeRect))
						{
							edgeEnd = lineSegment.OutPoint;
							// clear first part of the edge (while edge will not be intersected with shape)
							for(int j = i; j >= 0; j--)
							{
								bodySegments.RemoveAt(0);
							}
							i = -1;
						}
					}
				}

                LoggingCenter.appendToBuffer("cleared body ", bodySegments, logBuffer);

                LoggingCenter.appendToBuffer("last paint ", edgeEnd, logBuffer);
                // check if result point is ready and is not empty point
                if (edgeEnd.IsEmpty)
                {
                    // No segment crossed the shape, or the crossing point is (0, 0). The body is
                    // left unchanged.
                    return false;
                }

                // get side
				sbyte edgeEndAttachSide = AttachSideCodes.UNSPECIFIED;
                // check if result point on vertical side of shape
                if (LineSegment.segmentContainsPoint(shapeRect.X, shapeRect.X + shapeRect.Width, edgeEnd.X))
                {
                    // An edgeEnd within the shape's X span lies on a horizontal side. Above rect.Y
                    // gives CLOSE_SIDE_HORIZONTAL; anything else, including inside the shape,
                    // gives FAR_SIDE_HORIZONTAL. Outside both spans the side stays UNSPECIFIED.
                    edgeEndAttachSide = edgeEnd.Y < shapeRect.Y ? AttachSideCodes.CLOSE_SIDE_HORIZONTAL : AttachSideCodes.FAR_SIDE_HORIZONTAL;
                } else if(LineSegment.segmentContainsPoint(shapeRect.Y,
                    shapeRect.Y + shapeRect.Height, edgeEnd.Y))
                {
                    // Only within the Y span: left of the shape gives CLOSE_SIDE_VERTICAL,
                    // otherwise FAR_SIDE_VERTICAL.
                    edgeEndAttachSide = edgeEnd.X < shapeRect.X ? AttachSideCodes.CLOSE_SIDE_VERTICAL : AttachSideCodes.FAR_SIDE_VERTICAL;
                }

				// Taken before new segments are added. It decides below whether both ends or only
				// the bent end are updated.
				bool bodyNowEmpty = bodySegments.Count == 0;

				// Add 3 new points for edge remaining body + 2 points to make offset from shape 
				// perimeter for 1 graph unit

				// Making offset by for 3
				int shiftDelimeter = 3;

				// If min distance ~ shiftDelimeter * 1 = 3 (distance from sa-vertex
				// perimeter to the shape) - shapes intersect  
				bool turnNeeded = BoxInfo.sideIsVertical(attachSide) != BoxInfo.sideIsVertical(edgeEndAttachSide);
				// The orientations differ, so three segments make a detour through offsetStart and
				// offsetEnd.
				if(turnNeeded)
				{
                    // Make turn for one more new segment	
					Point offsetStart = Point.Empty, offsetEnd = Point.Empty;
					int point1CoordInd = BoxInfo.getPointCoordinate(edgeStart, xOrYCoord);
					BoxInfo.setPointCoordinate(ref offsetStart, point1CoordInd, xOrYCoord);
                    BoxInfo.setPointCoordinate(ref offsetEnd, BoxInfo.getPointCoordinate(edgeEnd, xOrYCoord), xOrYCoord);

					int edgeEndOppositeCoord = BoxInfo.getPointCoordinate(edgeStart, !xOrYCoord);

					// A far attach side moves the detour in the positive direction, a close side
					// in the negative one.
					int shiftMultiplier = BoxInfo.sideIsFar(attachSide) ? 1 : -1;

					int distance;
					bool sideIsFarSide = BoxInfo.sideIsFar(edgeEndAttachSide);
					if(sideIsFarSide)
					{
						distance = BoxInfo.getPointCoordinate(shapeRect.X + shapeRect.Width, shapeRect.Y + shapeRect.Height, xOrYCoord) - point1CoordInd;
					}
					else
					{
						distance = point1CoordInd - BoxInfo.getPointCoordinate(shapeRect.X, shapeRect.Y, xOrYCoord);
					}

					// Integer division truncates toward zero. An opposite coordinate of 100 with
					// distance 31 gives 110 on a far side and 90 on a close side.
					int coord = edgeEndOppositeCoord + shiftMultiplier * distance / shiftDelimeter;

                    BoxInfo.setPointCoordinate(ref offsetStart, coord, !xOrYCoord);
                    BoxInfo.setPointCoordinate(ref offsetEnd, coord, !xOrYCoord);

					// Insert(0) in reverse order yields edgeStart, offsetStart, offsetEnd, edgeEnd
					// at the front. The other branch appends the mirror order, so the body still
					// ends at the sa-vertex.
					if(startsWithSAV)
					{
						bodySegments.Insert(0, new EdgeSegmentLineImpl(offsetEnd, edgeEnd));
						bodySegments.Insert(0, new EdgeSegmentLineImpl(offsetStart, offsetEnd));
						// Make segment from edge start to first shift
						bodySegments.Insert(0, new EdgeSegmentLineImpl(edgeStart, offsetStart));
					}
					else
					{
						bodySegments.Add(new EdgeSegmentLineImpl(edgeEnd, offsetEnd));
						bodySegments.Add(new EdgeSegmentLineImpl(offsetEnd, offsetStart));
						// Make segment from edge start to first shift
						bodySegments.Add(new EdgeSegmentLineImpl(offsetStart, edgeStart));
					}
				}
				else
				{
					// Same side: one straight segment between edgeStart and edgeEnd is enough.
					if(attachSide == edgeEndAttachSide)
					{
						if(startsWithSAV)
						{
							bodySegments.Insert(0, new EdgeSegmentLineImpl(edgeStart, edgeEnd));
						}
						else
						{
							bodySegments.Add(new EdgeSegmentLineImpl(edgeEnd, edgeStart));
						}
					}
					else
					{

						// Opposite parallel sides: four segments go round whichever shape bound is
						// nearer.
						int edgeStartCoord = BoxInfo.getPointCoordinate(edgeStart, xOrYCoord);
						int edgeEndCoord = BoxInfo.getPointCoordinate(edgeEnd, xOrYCoord);

						Point offsetStart = Point.Empty,
							offsetEnd = Point.Empty,
							offsetCorner = Point.Empty;

						BoxInfo.setPointCoordinate(ref offsetStart, edgeStartCoord, xOrYCoord);
                        BoxInfo.setPointCoordinate(ref offsetCorner, BoxInfo.getPointCoordinate(edgeEnd, !xOrYCoord), !xOrYCoord);

						int shapeBoundXDistance = BoxInfo.getPointCoordinate(shapeRect.X, shapeRect.Y, xOrYCoord);
						int shapeBoundYDistance = BoxInfo.getPointCoordinate(shapeRect.X + shapeRect.Width, shapeRect.Y + shapeRect.Height, xOrYCoord);

						// Each sum adds the distances of both endpoints to one bound. Bounds 0 and
						// 100 with coordinates 20 and 30 give 50 and 150, so the close bound is
						// used. A tie uses the far bound.
						int minDistance = System.Math.Abs(edgeStartCoord - shapeBoundXDistance) + System.Math.Abs(edgeEndCoord - shapeBoundXDistance);
						int maxDistance = System.Math.Abs(edgeStartCoord - shapeBoundYDistance) + System.Math.Abs(edgeEndCoord - shapeBoundYDistance);

                        // If minDistance < maxDistance => offset to shape min bound 
                        // If maxDistance < minDistance => offset to shape max bound

						sbyte offsetSide = minDistance < maxDistance ? BoxInfo.getCloseSide(!BoxInfo.sideIsVertical(attachSide)) : BoxInfo.getFarSide(!BoxInfo.sideIsVertical(attachSide));
						bool offsetIsFar = BoxInfo.sideIsFar(offsetSide);
						
						//find point of shaping edge with bound of shape
						int pointOfShapeBoundDistance = BoxInfo.getPointCoordinate(edgeStart, !xOrYCoord);
						int sign = BoxInfo.sideIsFar(attachSide) ? 1 : -1;

						// both coordinates distances from bounds summed
						int resOfDistance = offsetIsFar
							? BoxInfo.getPointCoordinate(shapeRect.X + shapeRect.Width, shapeRect.Y + shapeRect.Height, xOrYCoord) - edgeStartCoord
							: edgeStartCoord - BoxInfo.getPointCoordinate(shapeRect.X, shapeRect.Y, xOrYCoord);

						//offset of bounds
						int offsetOfBounds = pointOfShapeBoundDistance + sign * (resOfDistance / shiftDelimeter);

						// offsetStart and offsetEnd share this shifted coordinate, so the segment
						// between them is axis-parallel.
						BoxInfo.setPointCoordinate(ref offsetStart, offsetOfBounds, !xOrYCoord);
                        BoxInfo.setPointCoordinate(ref offsetEnd, offsetOfBounds, !xOrYCoord);

						// smallest offset of distances of both lines
						//  from shape to the new lines
						int offsetMinSmallestOffset = minDistance < maxDistance ? minDistance / 2 : maxDistance / 2;

						// calculate smallest distance
						int offsetTo = offsetIsFar
							? BoxInfo.getPointCoordinate(shapeRect.X + shapeRect.Width, shapeRect.Y + shapeRect.Height, xOrYCoord) + offsetMinSmallestOffset
							: BoxInfo.getPointCoordinate(shapeRect.X, shapeRect.Y, xOrYCoord) - offsetMinSmallestOffset;

						// The route clears the bound by half the smaller sum. A sum of 50 puts
						// offsetEnd and offsetCorner 25 units outside the bound.
						BoxInfo.setPointCoordinate(ref offsetEnd, offsetTo, xOrYCoord);
                        BoxInfo.setPointCoordinate(ref offsetCorner, offsetTo, xOrYCoord);

						// Making final offsets

						if(startsWithSAV)
						{
							// make all body segments

							bodySegments.Insert(0, new EdgeSegmentLineImpl(offsetCorner, edgeEnd)); // after offset over sideA
							bodySegments.Insert(0, new EdgeSegmentLineImpl(offsetEnd, offsetCorner)); // offset > over side A
							bodySegments.Insert(0, new EdgeSegmentLineImpl(offsetStart, offsetEnd)); // offset > over side B
							bodySegments.Insert(0, new EdgeSegmentLineImpl(edgeStart, offsetStart)); // before offset > below side B
						}
						else
						{

							bodySegments.Add(new EdgeSegmentLineImpl(edgeEnd, offsetCorner)); // after offset over sideA
							bodySegments.Add(new EdgeSegmentLineImpl(offsetCorner, offsetEnd)); // offset > over side A
							bodySegments.Add(new EdgeSegmentLineImpl(offsetEnd, offsetStart)); // offset > over side B
							bodySegments.Add(new EdgeSegmentLineImpl(offsetStart, edgeStart)); // before offset > below side B
						}
					}
				}

				// Only now is the real body replaced, after every new segment has been built.
				myBodySegments.Clear();
				myBodySegments.AddRange(bodySegments);

				if(bodyNowEmpty)
				{
					// if edge was shortened to 0 length, then didn't updated it  - we have to updated it now
					base.updateOneEndQuietly(true);
					base.updateOneEndQuietly(false);
				}
				else
				{
					// edge was shortened to 0 end should be updated
					base.updateOneEndQuietly(startsWithSAV);
				}

				// If one of new points is equal another one -- delete it
				EdgesUtil.getEdgeRepresentationUtil(myParentEdge).reduceBodyQuietly(myParentEdge, true);

				return true;
			}
			finally 
			{
				// Runs on every exit, including exceptions, so the buffer is always logged and
				// cleared.
				LoggingCenter.appendToBuffer( LoggingCenter.EndSymbol, logBuffer );
				LoggingCenter.EdgeBodyCalculationLogger.log(0, LoggingCenter.clearBuffer(logBuffer));
			}
		}

		/// <summary>
		/// tries to bend the edge around source and target shape of embracing assignment
		/// </summary>
		/// <returns>true if success</returns>
		private bool bendBothShapesAround()
		{
            new ArrayList();
            // Finds the run of segments from the first to the last that crosses either parent
            // shape. edgeStart is the OutPoint of the first, and edgeEnd the InPoint of the last.
            Rectangle startVertexRect = Rectangle.Empty;
			startVertexRect = myParentEdge.getStart().getParent().getBoundsTo(startVertexRect);
            Rectangle endVertexRect = Rectangle.Empty;
			endVertexRect = myParentEdge.getEnd().getParent().getBoundsTo(endVertexRect);

			ArrayList bodySegments = new ArrayList();
			bodySegments.AddRange(segments());

			Point edgeStart = Point.Empty;
			Point edgeEnd = Point.Empty;


			// find the first body segment intersecting the shapes
			int firstSegment = -1;
			int lastSegment = -1;

			for(int i=0; i < bodySegments.Count; i++)
			{
				EdgeSegmentLine lineSegment = (EdgeSegmentLine) bodySegments[i];
				if(lineSegment.intersectsWithRectangle(startVertexRect) || lineSegment.intersectsWithRectangle(endVertexRect))
				{
					if(edgeStart.IsEmpty)
					{
						edgeStart = lineSegment.OutPoint;
						firstSegment = i;
					}
					edgeEnd = lineSegment.InPoint;
					lastSegment = i;
				}
			}

			// Point.Empty means no segment crossed either shape.
			if(edgeStart.IsEmpty)
			{
				return false;
			}
			// clear first part of the edge (while edge will not be intersected with shapes)
			for(int j = firstSegment; j <= lastSegment; j++)
			{
				// Each RemoveAt(firstSegment) shifts the rest down, so repeating it lastSegment -
				// firstSegment + 1 times drops the whole run.
				bodySegments.RemoveAt(firstSegment);
			}
			// get two shapes intersections
			PlaneSegment planeSegment = new PlaneSegment();
			planeSegment.setBoundPoints(edgeStart,edgeEnd);
			IList intersectionPoints = new ArrayList();
			getSegmentIntersectionsWithRect(planeSegment.StartPoint, planeSegment.EndPoint, startVertexRect, intersectionPoints);
			getSegmentIntersectionsWithRect(planeSegment.StartPoint, planeSegment.EndPoint, endVertexRect, intersectionPoints);
			return true;
		}

		/// <summary>
		/// Appends line-rectangle intersections, then filters the whole list, including points
		/// added by earlier calls. Point.Empty and points outside the rectangle's X or Y span are
		/// removed.
		/// </summary>
		private void getSegmentIntersectionsWithRect(Point segmentStart, Point segmentEnd, Rectangle rect, IList intersections)
		{
			PlaneLine planeLine = new PlaneLine();
			planeLine.setGeneratrixPoints(segmentStart, segmentEnd);
			planeLine.getIntersectionsWithRect(rect, intersections);
			for(int i=0; i < intersections.Count; i++)
			{
				Point intersectionPoint = (Point) intersections[i];
				if(intersectionPoint.IsEmpty)
				{
					// Stepping i back keeps the index on the element that moved into the removed
					// slot.
					intersections.RemoveAt(i--);
					continue;
				}
				// there are intersection points on sides lines - skip all such point
				if(!LineSegment.segmentContainsPoint(rect.X, rect.X + rect.Width, intersectionPoint.X)
					|| !LineSegment.segmentContainsPoint(rect.Y, rect.Y + rect.Height, intersectionPoint.Y))
				{
					intersections.RemoveAt(i--);
				}
			}
		}

		public override string ToString()
		{
			return "[smart] " + base.ToString();
		}
	}
}
