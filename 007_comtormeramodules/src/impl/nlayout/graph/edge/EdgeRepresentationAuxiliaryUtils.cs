/*
 * Finds points on edge bodies and patches routed edges after one of their ends moves.
 * getClosestPointOnEdge passes a guide point and an edge to one shared ClosestPointSercher, and
 * the segment processor drives that searcher over the body segments; init must run before each
 * pass because the searcher's fields carry over between calls. getEdgeSegmentIntersectionUtil
 * combines plain intersection with getOverlappingTo and order to report a common point of two line
 * segments. updateOneEndQuietly routes a temporary edge through getEndUpdate and splices its
 * segments into the real body, and EdgeRepresentationManager picks the representation helper from
 * bool constraint 64.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using static com.tormera.modules.nlayout.LayoutAccess;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph.edge
	{
	public abstract class EdgeRepresentationAuxiliaryUtils
		{
		/// <summary>
		/// Single searcher reused by every getClosestPointOnEdge call; init resets its result and
		/// minimum distance before each pass.
		/// </summary>
		private static EdgeSegmentActor ourClosestPointSercher = new ClosestPointSercher();

        /// <param name="insectedEdge">not null edge with valid body
        /// </param>
        /// <param name="guide">
        /// </param>
        /// <returns> closest out side point to the given guide or empty point if
        /// edge is invalid or body is empty or insested edge is null
        /// </returns>
        internal static Point getClosestPointOnEdge(Edge insectedEdge, Point guide)
			{
			// An edge with an empty body has no segments to search, so Point.Empty is returned
			// before the shared searcher is touched.
			if (insectedEdge == null || insectedEdge.Body.Empty)
				{
				return Point.Empty;
				}
			ourClosestPointSercher.init(new object[] { guide, insectedEdge });
			EdgeSegmentActor.Processor.process(ourClosestPointSercher, 
				insectedEdge.Body.segments());
			// Stays Point.Empty when no segment passes checkCondition, because init starts the
			// result from that value.
			return (Point)ourClosestPointSercher.Result;
			}
		
		/// <summary>
		/// Measures the guide against the segment from its out point to its in point; the nearest
		/// point is written into closestPoint and its distance is returned.
		/// </summary>
		private static double calculatePointOnLineSegmentUtil(Point guide, 
			EdgeSegmentLine lineSegment, ref Point closestPoint)
			{
			PlaneSegment plSegment = new PlaneSegment();
			plSegment.setBoundPoints(lineSegment.OutPoint, lineSegment.InPoint);
			
			double minDistance = plSegment.calculateClosestPointOnSegment(
				guide, ref closestPoint);
			
			return minDistance;
			}
		
        /// <param name="first">the first line segment not null
        /// </param>
        /// <param name="second">the second line segment not null
        /// </param>
        /// <param name="firstIndex">the index of the first segment
        /// </param>
        /// <param name="secondIndex">the index of the second segment
        /// </param>
        /// <returns> only out side common point of lines (including common ends)
        /// or Point.Empty
        /// </returns>
        public static Point getEdgeSegmentIntersectionUtil(EdgeSegmentLine first, 
            EdgeSegmentLine second, int firstIndex, int secondIndex)
			{
			if (first == null || !first.Valid || second == null || !second.Valid)
				{
				return Point.Empty;
				}
			PlaneSegment planeSegment = new PlaneSegment();
			PlaneSegment otherPlaneSegment = new PlaneSegment();
			planeSegment.setBoundPoints(first.OutPoint, first.InPoint);
			otherPlaneSegment.setBoundPoints(second.OutPoint, second.InPoint);
			// Segments whose indices differ by at most one are neighbours in the body, so a
			// crossing point is sought only for non-neighbours; indices 3 and 5 try the
			// intersection, while 3 and 4 skip it.
			bool notAdjacent = Math.Abs(firstIndex - secondIndex) > 1;
			Point commonIntersection;
			if (notAdjacent)
				{
				commonIntersection = PlaneSegment.getIntersection(
					planeSegment, otherPlaneSegment);
				if (!commonIntersection.IsEmpty)
					{
					return commonIntersection;
					}
				}
			// Bounds are set again from the line points so the overlap check starts from each
			// segment's out-to-in direction.
			planeSegment.setBoundPoints(first.OutPoint, first.InPoint);
			otherPlaneSegment.setBoundPoints(second.OutPoint, second.InPoint);
			PlaneSegment storage = new PlaneSegment();
			PlaneSegment overlapping = getOverlappingTo(planeSegment, 
				otherPlaneSegment, storage);
			// An Inane overlap counts only for neighbouring segments; for non-neighbours it yields
			// Point.Empty.
			if (overlapping == null || (overlapping.Inane && notAdjacent))
				{
				return Point.Empty;
				}
			// After sorting by X, or by Y for vertical lines, the start is the lower-coordinate
			// end of the shared part.
			commonIntersection = overlapping.StartPoint;
			return commonIntersection;
			}
		
        /// <param name="first">the first segment
        /// </param>
        /// <param name="second">the second segment
        /// </param>
        /// <returns> a segment -- the overlaping part of the given segments
        /// otherwise null
        /// </returns>
        /// <param name="storage">to return a result
        /// </param>
        private static PlaneSegment getOverlappingTo(
            PlaneSegment first, 
            PlaneSegment second, 
            PlaneSegment storage)
			{
			// Returns null for segments that are not collinear or whose coordinate ranges do not
			// meet; order rewrites the bounds of both input segments.
			if (first == null || !first.Valid || second == null || !second.Valid)
				{
				return null;
				}
			PlaneLine firstLine = new PlaneLine();
			firstLine.setGeneratrixPoints(first.StartPoint, first.EndPoint);
			PlaneLine secondLine = new PlaneLine();
			secondLine.setGeneratrixPoints(second.StartPoint, second.EndPoint);
			// Only segments on the same line can overlap, so differing lines end the check.
			if (!(firstLine.Equals(secondLine)))
				{
				return null;
				}
			Point startPoint;
			Point endPoint;
			if (firstLine.Vertical)
				{
				//compare Y
				order(first, false);
				order(second, false);
				// The overlap runs from the larger start Y to the smaller end Y; Y ranges 0..10
				// and 5..20 give 5..10, and 0..5 with 5..9 gives the single point 5.
				startPoint = (first.StartPoint.Y > second.StartPoint.Y 
					? first.StartPoint : second.StartPoint);
				endPoint = (first.EndPoint.Y < second.EndPoint.Y 
					? first.EndPoint : second.EndPoint);
				if (endPoint.Y < startPoint.Y)
					{
					return null;
					}
				}
			else
				{
				// compare X
				order(first, true);
				order(second, true);
				// The same rule applies on X: ranges 0..10 and 5..20 give 5..10, while 0..4 and
				// 6..9 give an end of 4 below a start of 6, and so null.
				startPoint = (first.StartPoint.X > second.StartPoint.X 
					? first.StartPoint : second.StartPoint);
				endPoint = (first.EndPoint.X < second.EndPoint.X 
					? first.EndPoint : second.EndPoint);
				if (endPoint.X < startPoint.X)
					{
					return null;
					}
				}
		
			// A caller-supplied storage segment is reused; a new one is created only when none is
			// given.
			if (storage == null)
				{
				storage = new PlaneSegment(startPoint, endPoint);
				}
			else
				{
				storage.setBoundPoints(startPoint, endPoint);
				}
			return storage;
			}
		
        /// <summary>
        /// Swaps the bounds so the start holds the smaller X when coordinate is true, or the
        /// smaller Y when it is false; equal values leave the segment unchanged.
        /// </summary>
        private static void order(PlaneSegment segment, bool coordinate)
			{
			Point preStart = segment.StartPoint;
			Point preEnd = segment.EndPoint;
			if ((coordinate && preStart.X > preEnd.X) 
				|| (!coordinate && preStart.Y > preEnd.Y))
				{
				segment.setBoundPoints(preEnd, preStart);
				}
			}

        /// <param name="edge">the edge whose end is recalculated, may be null
        /// </param>
        /// <param name="startUpdateIsRequired">true to recalculate the start of
        /// the edge, false to recalculate its end
        /// </param>
        public static void updateOneEndQuietly(Edge edge, bool startUpdateIsRequired)
			{
			if (edge == null)
				{
				return;
				}
			SimpleEdgeBody body = edge.Body;
			// Unless bool constraint 64 is set on the edge, the core segment at the updated end is
			// dropped when other core segments remain, so routing restarts from the next segment.
			if (!edge.getDescriptor().Constraints.getBoolConstraint(64) 
				&& body.CoreSegmentsAmount > 1)
				{
				body.removeSegment(startUpdateIsRequired 
					? body.FirstCoreSegment : body.LastCoreSegment);
				}
			EdgeSegmentLine endLine;
			if (startUpdateIsRequired)
				{
				endLine = body.FirstCoreSegment;
				// Clearing the moved end leaves only the inner point of the end line, which
				// becomes the target of the temporary route.
				endLine.OutPoint = Point.Empty;
				}
			else
				{
				endLine = body.LastCoreSegment;
				endLine.InPoint = Point.Empty;
				}
			// Routes from the updated end element to the end line's remaining point; an empty body
			// means nothing is spliced in and the cleared point stays empty.
			IList update = getEndUpdate(edge, 
				startUpdateIsRequired ? endLine.InPoint : endLine.OutPoint, 
				startUpdateIsRequired).StructureCopy;
			if (update.Count == 0)
				{
				return;
				}
			if (startUpdateIsRequired)
				{
				// Every routed segment but the last is inserted at index 0 in reverse, which keeps
				// their order: for update a, b, c the body becomes a, b, then the end line, whose
				// out point takes c's out point.
				for (int i = update.Count - 2; i > -1; i--)
					{
					body.addSegment(0, (EdgeSegment)update[i]);
					}
				EdgeSegmentLine lastUpdateLine = (EdgeSegmentLine)update[update.Count - 1];
				endLine.OutPoint = lastUpdateLine.OutPoint;
				return;
				}
			// Mirrors the start case: every routed segment after the first is appended, and the
			// first one only lends its in point to the end line.
			for (int i = 1; i < update.Count; i++)
				{
				body.addSegment((EdgeSegment)update[i]);
				}
			EdgeSegmentLine firstUpdateLine = (EdgeSegmentLine)update[0];
			endLine.InPoint = firstUpdateLine.InPoint;
			}

        /// <returns> the body of a temporary edge routed from the updated end
        /// to the given location
        /// </returns>
        private static SimpleEdgeBody getEndUpdate(Edge edge, Point dummyLocation, 
            bool startUpdateIsRequired)
			{
			// Builds a throwaway route in the edge's graph, where a zero-size dummy vertex at the
			// given location stands for the kept end and a temporary edge is laid from the updated
			// end to it.
			Graph graph = edge.ParentGraph;
			Vertex dummy = new VertexImpl((GraphElementId)null);
			dummy.getDescriptor().setPosition(dummyLocation);
			dummy.getDescriptor().setSize(0, 0);
			dummy.setParent(edge.getParent());
			graph.addDummyVertex(dummy);
			bool updatedEndIsVertex = startUpdateIsRequired 
				? edge.startIsVertex() : edge.endIsVertex();
			bool otherEndIsVertex = startUpdateIsRequired 
				? edge.endIsVertex() : edge.startIsVertex();
			Vertex updatedEnd = null;
			ConstraintSet savedConstraints = null;
			// A vertex end keeps its own constraints object out of the routing, which works on a
			// copy; the saved object is put back afterwards.
			if (updatedEndIsVertex)
				{
				updatedEnd = (Vertex)(startUpdateIsRequired ? edge.getStart() : edge.getEnd());
				savedConstraints = updatedEnd.getDescriptor().Constraints;
				updatedEnd.getDescriptor().Constraints = savedConstraints.Copy;
				}
			else
				{
				// An end attached to another edge is replaced by a zero-size dummy vertex at the
				// point of that edge closest to the dummy location.
				Point closestPoint = getClosestPointOnEdge(
					(Edge)(startUpdateIsRequired ? edge.getStart() : edge.getEnd()), 
					dummy.getPositionTo(Point.Empty));
				updatedEnd = new VertexImpl((GraphElementId)null);
				updatedEnd.getDescriptor().setPosition(closestPoint);
				updatedEnd.getDescriptor().setSize(0, 0);
				graph.addDummyVertex(updatedEnd);
				}
			if (otherEndIsVertex)
				{
				Vertex otherEnd = (Vertex)(startUpdateIsRequired ? edge.getEnd() : edge.getStart());
				VertexDescriptor otherDescriptor = otherEnd.getDescriptor();
				// With bool constraint 64 on the other end vertex, the dummy takes that vertex's
				// position, size and a copy of its constraints instead of staying a zero-size
				// point.
				if (otherDescriptor.Constraints.getBoolConstraint(64))
					{
					dummy.getDescriptor().setPosition(otherDescriptor.X, otherDescriptor.Y);
					dummy.getDescriptor().setSize(otherDescriptor.Width, otherDescriptor.Height);
					dummy.getDescriptor().Constraints = otherDescriptor.Constraints.Copy;
					}
				}
			// Start and end follow the original edge's direction, so the routed segments run
			// out-to-in the same way.
			Edge updateEdge = new EdgeImpl((GraphElementId)null, 
				startUpdateIsRequired ? updatedEnd : dummy, 
				startUpdateIsRequired ? dummy : updatedEnd, 
				edge.getDescriptor().Constraints.Copy, (ArrayList)null);
			graph.addDummyEdge(updateEdge);
			updateEdge.Body.calculateDefaultBody();
			// The temporary vertices are removed via deleteStar before the body is returned; only
			// the temporary edge's body is kept.
			if (!updatedEndIsVertex)
				{
				graph.deleteStar(updatedEnd.Id, null);
				}
			else
				{
				updatedEnd.getDescriptor().Constraints = savedConstraints;
				}
			graph.deleteStar(dummy.Id, null);
			return updateEdge.Body;
			}
		
        /// <summary>
        /// Keeps the best point found across the segments of one edge: each valid line segment is
        /// measured against the guide, and a closer one replaces the current result.
        /// </summary>
        public class ClosestPointSercher : EdgeSegmentActor
            {
            public override object Result
                {
                get
                    {
                    return myInternalCurClosestPoint;
                    }
                }
            private Point myInternalCurClosestPoint;
            
            private double myInternalCurMinDistance;
            
            private Point myGuide;
            
            private EdgeSegmentLine myInternalFirstLine;
            
            private EdgeSegmentLine myInternalLastLine;
			
			public override void init(object[] initObjects)
				{
				myGuide = (Point)initObjects[0];
				Edge insectedEdge = (Edge)initObjects[1];
				myInternalCurClosestPoint = Point.Empty;
				// Starting at Int32.MaxValue lets the first measured segment always set the
				// result.
				myInternalCurMinDistance = Int32.MaxValue;
				myInternalFirstLine = insectedEdge.Body.FirstCoreSegment;
				myInternalLastLine = insectedEdge.Body.LastCoreSegment;
				}
			
			public override bool checkCondition(EdgeSegment edgeSegment)
				{
				return  edgeSegment != null 
						&& edgeSegment.Type == EdgeSegmentImpl.LINE 
						&& edgeSegment.Valid;
				}
			
			public override void doAction(IEnumerator segs, EdgeSegment edgeSegment)
				{
				Point curPoint = Point.Empty;;
				double distance = EdgeRepresentationAuxiliaryUtils.calculatePointOnLineSegmentUtil(
					myGuide, (EdgeSegmentLine)edgeSegment, ref curPoint);
				if (distance < myInternalCurMinDistance)
					{
					myInternalCurMinDistance = distance;
					myInternalCurClosestPoint = curPoint;
					}
				//the fix to the situation when the guide closest to some central
				//point of edge. the current algorithm is able get possitive close 
				//answer to a central point. we do not want it. 
				//and we applye the following fitler to change the answer 
				filter(edgeSegment);
				}
			
            /// <param name="edgeSegment">not null core line of the edge
            /// </param>
            private void filter(EdgeSegment edgeSegment)
                {
                const double coEff = 0.25;
                if (edgeSegment.Equals(myInternalFirstLine))
                    {
                    double distance = GraphicalUtil.distance(
                        myInternalFirstLine.OutPoint, myInternalCurClosestPoint);
                    double delta = GraphicalUtil.distance(myInternalFirstLine.OutPoint, 
                        myInternalFirstLine.InPoint)*coEff;
                    if (distance < delta)
                        {
                        myInternalCurClosestPoint = GraphicalUtil.inPoint(
                            myInternalFirstLine.OutPoint, myInternalFirstLine.InPoint, coEff);
                        myInternalCurMinDistance = GraphicalUtil.distance(myGuide, 
                            myInternalCurClosestPoint);
                        }
                    }
                // Applies the same test to the last line, measured from its in point and using
                // coefficient 1 - coEff.
                if (edgeSegment.Equals(myInternalLastLine))
                    {
                    double distance = GraphicalUtil.distance(
                        myInternalLastLine.InPoint, myInternalCurClosestPoint);
                    double delta = GraphicalUtil.distance(myInternalLastLine.OutPoint, 
                        myInternalLastLine.InPoint)*coEff;
                    if (distance < delta)
                        {
                        myInternalCurClosestPoint = GraphicalUtil.inPoint(
                            myInternalLastLine.OutPoint, myInternalLastLine.InPoint, 1 - coEff);
                        myInternalCurMinDistance = GraphicalUtil.distance(myGuide, 
                            myInternalCurClosestPoint);
                        }
                    }
                }
            }
		
        /// <param name="mayBeVertex">not empty that may be Vertex or Edge
        /// </param>
        /// <returns> a Box of Vertex or null
        /// </returns>
        internal static Shape getVertexBox(GraphElement mayBeVertex, bool isVertex)
			{
			// Returns null unless the element is flagged as a vertex; the descriptor's area is
			// preferred, and otherwise a rectangle shape is built from the descriptor's bounds.
			if (!isVertex || mayBeVertex == null)
				{
				return null;
				}
			VertexDescriptor descriptor = ((Vertex)mayBeVertex).getDescriptor();
			Shape shape = descriptor.Area;
			if (shape == null)
				{
				shape = LayoutAccess.LayoutFactoryManager.GraphElementFactory
					.createShape(new Rectangle(
					descriptor.X, descriptor.Y, 
					descriptor.Width, descriptor.Height));
				}
			return shape;
			}
		}

    /// <summary>
    /// Hands out one lazily created helper of each kind.
    /// </summary>
    public abstract class EdgeRepresentationManager
        {
        private static OrthogonalEdgeRepresentationUtil 
            ourOrthogonalEdgeRepresentationUtil;
        public static OrthogonalEdgeRepresentationUtil OrthogonalEdgeRepresentationUtil
            {
            get
                {
                if (ourOrthogonalEdgeRepresentationUtil == null)
                    {
                    ourOrthogonalEdgeRepresentationUtil 
                        = new OrthogonalEdgeRepresentationUtil();
                    }
                return ourOrthogonalEdgeRepresentationUtil;
                }
            }

        private static LinearEdgeRepresentationUtil 
            ourLinearEdgeRepresentationUtil;
        public static LinearEdgeRepresentationUtil LinearEdgeRepresentationUtil
            {
            get
                {
                if (ourLinearEdgeRepresentationUtil == null)
                    {
                    ourLinearEdgeRepresentationUtil 
                        = new LinearEdgeRepresentationUtil();
                    }
                return ourLinearEdgeRepresentationUtil;
                }
            }
        public static EdgeRepresentation getEdgeRepresentationUtil(
            EdgeDescriptor descriptor)
            {
            // Bool constraint 64 on the edge selects the linear helper; any other edge gets the
            // orthogonal one.
            if (descriptor.Constraints.getBoolConstraint(64))
                {
                return LinearEdgeRepresentationUtil;
                }
            return OrthogonalEdgeRepresentationUtil;
            }
        }
	}
