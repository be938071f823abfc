/*
 * Builds orthogonal bodies for edges, made only of horizontal and vertical lines, as polylines of
 * one to five segments that step around vertex boxes and try to stay clear of other edges'
 * segments. attach is the entry point: a full edge goes through the default attacher, a semi edge
 * first gets a default body, and then both are reshaped, using the body's first segment as a guide
 * line and the boxes of the two ends. The body builders each return a list of segments, which
 * attach applies with edge.Body.reset. The coordinate searches move a candidate line in fixed
 * steps until EdgeOverlapsLine reports no clash with any other edge of the parent graph. One
 * shared instance is handed out through OrthInstance, and the class holds no per-edge state.
 */
using System;
using System.Collections;
using System.Drawing;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
    /// <summary> Class provides construction of orthogonal edge body </summary>
    
    public class SimpleOrthogonalAttacher : SimpleLinearAttacher
    {

        /// <summary>
        /// Shared instance, created on the first read of OrthInstance and returned on every later
        /// read; apart from it the class has only constants, so all callers can reuse the same
        /// object.
        /// </summary>
        private static SimpleOrthogonalAttacher ourInstance;


        /// <summary> Method to get instance of this attacher</summary>
        /// <returns>this attacher instance</returns>
        internal static SimpleOrthogonalAttacher OrthInstance
        {
            get
            {
                if (ourInstance == null)
                {
                    ourInstance = new SimpleOrthogonalAttacher();
                }
                return ourInstance;
            }

        }



        /// <summary>
        /// Tolerance in EdgeOverlapsLine: a segment within 3 units of the test line's constant
        /// coordinate counts as overlapping it.
        /// </summary>
        private const int MIN_DISTANCE = 3;
        /// <summary>
        /// Step used by the one-sided searches, and the smallest step0 that getXCoordBetweenSides
        /// may halve down to before it gives up.
        /// </summary>
        private const int END_STEP = 6;
        /// <summary>
        /// Initial step and offset of the alternating search in getXCoordBetweenSides.
        /// </summary>
        private const int START_STEP = 24;
        /// <summary>
        /// Gap between the given y and the first horizontal line tried by getYCoordFromOneSide.
        /// </summary>
        private const int MIN_V_SIDE_DISTANCE = 15;
        private const int MIN_H_SIDE_DISTANCE = 20;
        /// <summary>
        /// calculateNearestSidesBody searches for a free vertical line only when two vertical sides
        /// are more than this far apart; otherwise it uses their plain average.
        /// </summary>
        private const int MIN_SIDE_DISTANCE_DOUBLED = 30;
        /// <summary>
        /// Largest shift the one-sided searches try; past it they return their unshifted start
        /// coordinate.
        /// </summary>
        private const int MAX_SIDE_DISTANCE = 150;
        /// <summary>
        /// Clearance: one-sided x searches start this far outside the outermost side, and
        /// getXCoordBetweenSides keeps its line this far inside both sides.
        /// </summary>
        private const int MIN_SIDE_SHIFT = 15;

        /// <summary>
        /// Key passed to getBoolConstraint; a vertex with it set must be met by a horizontal first
        /// or last segment at that end, or attach runs its second stage.
        /// </summary>
        private const int LEFT_SIDED_CONSTRAINT = 64;
        /// <summary>
        /// Key passed to getBoolConstraint; when it is set on an end vertex,
        /// calculateNearestSidesBody moves that end's port to the middle of its attach side.
        /// </summary>
        private const int CIRCULAR_CONSTRAINT = 8;
        /// <summary>
        /// Matched against EdgeSegment.Type to choose which segments bodyIsOrthogonal casts to
        /// EdgeSegmentLine and checks.
        /// </summary>
        private const int LINE_SEGMENT_TYPE = 5;
        /// <summary>
        /// Side codes compared with the LineDetails attach sides and passed to BoxInfo; the
        /// same-sides search switches between these two.
        /// </summary>
        private const sbyte RIGHT_SIDE = 14;
        private const sbyte LEFT_SIDE = 18;

        /// <summary> Class constructor</summary>
        protected internal  SimpleOrthogonalAttacher()
        {
        }

        /// <summary>
        /// A nearest-sides body with at most two bends is tried first, when the end boxes have
        /// different attach sides and the body has a slanted line. The second stage runs when the
        /// sides are not different, when that body failed, or when a left-sided end vertex is not
        /// met by a horizontal segment. That stage uses a five-segment detour for overlapping boxes
        /// and a three-segment same-side body otherwise, switching to the detour if the
        /// three-segment body crosses a container.
        /// </summary>
        public override void  attach(Edge edge)
        {
            // A null edge is ignored and nothing is changed.
            if (edge == null)
            {
                return ;
            }
            IList body = null;
            if (!edge.Semi)
            {
                // an edge has both start and end vertex defined, so the default edge attacher is used
                EdgesUtil.getEdgeAttacher(true).attach(edge);
            }
            else
            {
                // calculate default body for the edge
                if (edge.startIsVertex())
                {
                    // special semi edge with start in vertex
                    body = calculatedefaultBodyBetweenVertexAndEdge(edge, true);
                }
                else if (edge.endIsVertex())
                {
                    // special semi edge with end in vertex
                    body = calculatedefaultBodyBetweenVertexAndEdge(edge, false);
                }
                else
                {
                    // regular semi edge
                    body = calculatedefaultBodyBetweenEdges(edge);
                }
                // The default body is set before the boxes are read, because an end on another
                // edge takes its box position from the body's first or last core segment.
                edge.Body.reset(body);
            }

            //try to modify the orthogonal body
            EdgeSegmentLine guideLine = null;
            // calculate start and destination approximation boxes
            Rectangle startBox = getApproximation(edge, true, System.Drawing.Rectangle.Empty);
            // A vertex end yields its bounds; an end on another edge yields a zero-size box at the
            // body's end point (see getApproximation).
            Rectangle destBox = getApproximation(edge, false, System.Drawing.Rectangle.Empty);

            // check if both boxes have attach sides and attach sides are different (we try orthogonal representation)
            bool differentAttachSides = PerpendicularLineDetails.DifferentAttachSide(startBox, destBox);
            // A body already made only of horizontal and vertical lines is left as it is at this
            // stage.
            if (differentAttachSides && !bodyIsOrthogonal(edge.Body))
            {
                // body is not orthogonal, try to modify it so it become ortogonal and try attach nearest sides
                // modify body with one bend
                guideLine = (EdgeSegmentLine)edge.Body.getSegmentWithNo(0);
                // The first segment of the current body is the guide line; its out and in points
                // give the ports and y values the new body starts from.
                LineDetails lineDetails = new PerpendicularLineDetails();
                lineDetails.init(startBox, destBox, guideLine);
                // calculate new line BEFORE giving up
                body = calculateNearestSidesBody(edge, guideLine, lineDetails);
                // calculateNearestSidesBody returns null when getXCoordBetweenSides finds no free
                // line; clearing differentAttachSides then sends the edge to the second stage.
                if (body != null)
                {
                    edge.Body.reset(body);
                    // make sure no extra bend generated
                    EdgeRepresentationManager.OrthogonalEdgeRepresentationUtil.reduceBodyQuietly(edge, true);
                }
                else
                {
                    // line segment calculation failture - escape current branch 
                    differentAttachSides = false;
                }
            }

            // Checked against the body as it is now, which may already be the nearest-sides body;
            // at either end a left-sided vertex whose touching segment is not horizontal forces
            // the second stage.
            if (!differentAttachSides || !bodyIsPerpendicularToLeftRightSidedVertex(edge, true)
                || !bodyIsPerpendicularToLeftRightSidedVertex(edge, false))
            {
                // If the first stage ran, guideLine is still the first segment taken before that
                // reset, so both stages start from the same line.
                if (guideLine == null)
                {
                    guideLine = (EdgeSegmentLine)edge.Body.getSegmentWithNo(0);
                }
                // modify body with one or two bends
                LineDetails lineDetails = new PerpendicularLineDetails();
                lineDetails.init(startBox, destBox, guideLine);

                // if bodies intersect, body will be one - with two bends
                bool intersectVertex = false;
                // Overlapping end boxes cannot be joined across a gap, so the edge leaves and
                // enters on opposite outer sides and runs around both.
                if (startBox.IntersectsWith(destBox))
                {
                    body = calculateOppositeSidesBody(edge, guideLine, lineDetails);
                }
                    // otherwise check if body can be in one bend and body vertexes do not intersect vertexes
                else
                {
                    // intersectVertex comes back true when even the second side tried crosses an
                    // end vertex's container.
                    body = calculateSameSidesBody(edge, guideLine, lineDetails, ref intersectVertex);
                }

                // try to calculate line, that is not intersecting any vertex
                IList alternativeBody = null;
                // The detour is tried only when neither box has both width and height zero; an end
                // on another edge always has such a box.
                if (intersectVertex && !startBox.Size.IsEmpty && !destBox.Size.IsEmpty)
                {
                    alternativeBody = calculateOppositeSidesBody(edge, guideLine, lineDetails);
                    if (alternativeBody != null)
                    {
                        // if alternative body not null then set it as the main body
                        // otherwise stay with two bend vertexes as choose
                        edge.Body.reset(alternativeBody);
                    }
                }

                // Otherwise the same-sides or opposite-sides body is applied even if it still
                // crosses a container; a null result leaves the body unchanged.
                if (alternativeBody == null && body != null)
                {
                    edge.Body.reset(body);
                }
            }
        }

        /// <summary>
        /// Returns false only when the vertex at this end has the left-sided constraint and the
        /// segment touching it (first at the start, last at the end) changes y by more than
        /// POINTS_DELTA; e.g. a segment from y 40 to y 52 fails whenever POINTS_DELTA is below 12.
        /// </summary>
        private bool bodyIsPerpendicularToLeftRightSidedVertex(Edge edge, bool start)
        {
            Vertex vertex = (Vertex) (start ? edge.getStart() : edge.getEnd());
            if (vertex.getDescriptor().Constraints.getBoolConstraint(LEFT_SIDED_CONSTRAINT))
            {
                EdgeSegmentLine lastSegment = (EdgeSegmentLine) edge.Body.getSegmentWithNo((start ? 0 : edge.Body.SegmentsAmount - 1));
                Point p = lastSegment.InPoint;
                if (Math.Abs(p.Y - lastSegment.OutPoint.Y) > OrthogonalEdgeRepresentationUtil.POINTS_DELTA)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A vertex end gives its bounds: the bounds of the descriptor Area for a compound vertex,
        /// getBoundsTo for others. An edge end gives a zero-size box at the out point of the first
        /// core segment (start) or the in point of the last core segment (end). Rectangle is a
        /// value type, so the caller must use the returned value rather than its own storage
        /// argument.
        /// </summary>
        private Rectangle getApproximation(Edge edge, bool start, Rectangle storage)
        {
            GraphElement element = start ? edge.getStart() : edge.getEnd();
            bool isVertex = start ? edge.startIsVertex() : edge.endIsVertex();
            if (isVertex)
            {
                Vertex vertex = (Vertex) element;
                if (vertex.getDescriptor().Compound)
                {
                    Rectangle bounds = vertex.getDescriptor().Area.getBounds();
                    storage = bounds;
                }
                else
                {
                    storage = vertex.getBoundsTo(storage);
                }
            }
            else
            {
                // not a vertex, edge attach
                storage.Size = new Size(0, 0);
                Point p = start ? edge.Body.FirstCoreSegment.OutPoint : edge.Body.LastCoreSegment.InPoint;
                storage.Location = p;
            }
            return storage;
        }

        /// <summary>
        /// Builds a default body for a semi edge with one vertex end. A zero-size dummy vertex is
        /// placed on the host edge, and a temporary edge between the real vertex and the dummy
        /// computes its default body. A structure copy of that body is returned after the dummy is
        /// removed with deleteStar. During the calculation the vertex's constraint set is swapped
        /// for a copy and the original is put back afterwards, so changes made through the
        /// descriptor meanwhile land only in the copy.
        /// </summary>
        private IList calculatedefaultBodyBetweenVertexAndEdge(Edge edge, bool stratIsVertex)
        {
            Vertex dummyVertex = createDummyVertex(edge);
            dummyVertex.setParent(edge.getParent());
            Graph parentGraph = edge.ParentGraph;
            parentGraph.addDummyVertex(dummyVertex);
            Vertex vertex = (Vertex) (stratIsVertex ? edge.getStart() : edge.getEnd());
            ConstraintSet initialVertexContraints = vertex.getDescriptor().Constraints;
            vertex.getDescriptor().Constraints = initialVertexContraints.Copy;
            // The temporary edge runs from the vertex to the dummy when the semi edge starts at
            // the vertex, and the other way otherwise; it carries a copy of the semi edge's
            // constraints.
            Edge edgeBetweenNearestSides = new EdgeImpl(null,
                stratIsVertex ? (GraphElement) vertex : dummyVertex,
                stratIsVertex ? (GraphElement) dummyVertex : vertex,
                edge.getDescriptor().Constraints.Copy, null);
            parentGraph.addDummyEdge(edgeBetweenNearestSides);
            edgeBetweenNearestSides.calculateDefaultBody();
            IList segments = edgeBetweenNearestSides.Body.StructureCopy;
            vertex.getDescriptor().Constraints = initialVertexContraints;
            parentGraph.deleteStar(dummyVertex.Id, null);
            return segments;
        }

        private IList calculatedefaultBodyBetweenEdges(Edge edge)
        {
            return null;
        }

        /// <summary>
        /// The host edge is whichever end is not a vertex, and the dummy sits at the point on it
        /// closest to the vertex center. The center uses integer halves: X 100 and Width 41 give x
        /// 120.
        /// </summary>
        private Vertex createDummyVertex(Edge edge)
        {
            Vertex edgeVertex = edge.startIsVertex() ? (Vertex) edge.getStart() : (Vertex) edge.getEnd();
            Edge edgeEdge = !edge.endIsVertex() ? (Edge) edge.getEnd() : (Edge) edge.getStart();
                    
            Point vertexCenter = Point.Empty;
            Point dummyVertexCoord = vertexCenter;
            if (edgeVertex != null)
            {
                Point edgeVertexCenter = new Point(edgeVertex.getDescriptor().X + edgeVertex.getDescriptor().Width / 2,
                    edgeVertex.getDescriptor().Y + edgeVertex.getDescriptor().Height / 2);
                dummyVertexCoord = EdgeRepresentationAuxiliaryUtils.getClosestPointOnEdge(edgeEdge, edgeVertexCenter);
                if (dummyVertexCoord.IsEmpty)
                {
                    // if no aceptable coordinate was found, take the initial coordinate
                    dummyVertexCoord = vertexCenter;
                }
            }
            VertexImpl dummyVertex = new VertexImpl(null, dummyVertexCoord, Size.Empty);
            dummyVertex.setParent(edge.getParent());
            return dummyVertex;
        }

        /// <summary>
        /// A null body, or one with no line segments, counts as orthogonal; segments of other types
        /// are not checked, and a single line that is neither vertical nor horizontal makes the
        /// result false.
        /// </summary>
        private bool bodyIsOrthogonal(SimpleEdgeBody body)
        {
            if (body == null)
            {
                // if no body assume it is orthogonal, because no points to intersect
                return true;
            }
            for (int i = 0; i < body.SegmentsAmount; i++)
            {
                EdgeSegment segment = body.getSegmentWithNo(i);
                if (segment != null && segment.Type == LINE_SEGMENT_TYPE)
                {
                    EdgeSegmentLine line = (EdgeSegmentLine) segment;
                    if (!OrthogonalEdgeRepresentationUtil.segmentIsVertical(line)
                        && !OrthogonalEdgeRepresentationUtil.segmentIsHorizontal(line))
                    {
                        // line is not vertecal or horizontal 
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds three segments that attach both ends to the same side of their boxes, at the y
        /// values of the guide line's out and in points, joined by a vertical segment outside both
        /// sides. An invalid guide line or invalid line details give an empty list. The side from
        /// lineDetails is tried first and the other side second; if both cross a container, the
        /// second attempt is returned with intersectVertex still true.
        /// </summary>
        private IList calculateSameSidesBody(Edge edge, EdgeSegmentLine guideLine, LineDetails lineDetails,
            ref bool intersectVertex)
        {
            ArrayList body = new ArrayList();
            if (guideLine == null || !guideLine.Valid || lineDetails == null || !lineDetails.Valid)
            {
                return body;
            }

            int guideLineY1 = guideLine.OutPoint.Y;
            int guideLineY2 = guideLine.InPoint.Y;
            sbyte startAttachSide = lineDetails.StartAttachSide;

            Point p1 = System.Drawing.Point.Empty;
            Point p2 = System.Drawing.Point.Empty;
            EdgeSegmentLine firstSegment = null;
            EdgeSegmentLine lastSegment = null;

            //try sides in the following order: in case intersection not found set left and right sides as attach sides
            for (int i = 0; i < 2; i++)
            {
                // Both coordinates come from the same side code, one for each box, since this body
                // attaches both ends on one side.
                int startAttachSideMainCoord = BoxInfo.getSideConstantCoordinateValue(lineDetails.StartBox, startAttachSide);
                int endAttachSideMainCoord = BoxInfo.getSideConstantCoordinateValue(lineDetails.EndBox, startAttachSide);
                // On the right side the vertical segment is searched to the right of both side
                // coordinates; otherwise it is searched to the left.
                bool yGreaterOrEqualX = startAttachSide == RIGHT_SIDE;

                // E.g. side coordinates 100 and 200 on the right start the search at max(100, 200)
                // + 15 = 215, moving further out in steps of 6 while another edge overlaps.
                int midSegmentCoord = getXCoordFromOneSide(edge, new Point(startAttachSideMainCoord, guideLineY1),
                    new Point(endAttachSideMainCoord, guideLineY2), yGreaterOrEqualX);
                // calculate middle segment
                p1 = new Point(midSegmentCoord, guideLineY1);
                p2 = new Point(midSegmentCoord, guideLineY2);
                firstSegment = new EdgeSegmentLineImpl(new Point(startAttachSideMainCoord, guideLineY1), p1);
                lastSegment = new EdgeSegmentLineImpl(p2, new Point(endAttachSideMainCoord, guideLineY2));

                // The horizontal leg farther from the vertical segment is the one tested for
                // crossings: with the numbers above, 100 to 215 (length 115) rather than 200 to
                // 215 (length 15).
                EdgeSegmentLine middleSegment = Math.Abs(startAttachSideMainCoord - midSegmentCoord) >
                                                Math.Abs(endAttachSideMainCoord - midSegmentCoord)
                    ? firstSegment
                    : lastSegment;
                Point p3 = System.Drawing.Point.Empty;
                Point p4 = System.Drawing.Point.Empty;
                // The tested leg is shortened by 2 at each end toward its middle, so merely
                // touching a box at its end points is not counted as crossing it.
                if (middleSegment.InPoint.X < middleSegment.OutPoint.X)
                {
                    p3 = new System.Drawing.Point(middleSegment.InPoint.X + 2, middleSegment.InPoint.Y);
                    p4 = new System.Drawing.Point(middleSegment.OutPoint.X - 2, middleSegment.OutPoint.Y);
                }
                else
                {
                    p3 = new System.Drawing.Point(middleSegment.InPoint.X - 2, middleSegment.InPoint.Y);
                    p4 = new System.Drawing.Point(middleSegment.OutPoint.X + 2, middleSegment.OutPoint.Y);
                }
                middleSegment = new EdgeSegmentLineImpl(p3, p4);

                // double check that vretexes do not intersect middle segment & repair body if needed
                Vertex startV = edge.getStart() as Vertex;
                Rectangle startR = lineDetails.StartBox;
                Vertex endV = edge.getEnd() as Vertex;
                Rectangle endR = lineDetails.EndBox;

                // Each end is checked against its own container, with the other end's box passed
                // in to excuse crossings of a container that holds both ends.
                intersectVertex = crossesContainer(middleSegment, startV, edge.ParentGraph, startR, endR)
                    || crossesContainer(middleSegment, endV, edge.ParentGraph, endR, startR);

                // no intersection found - escape the loop
                if (!intersectVertex)
                {
                    break;
                }
                // if intersection found - change the attach side and try again
                startAttachSide = (startAttachSide == RIGHT_SIDE) ? LEFT_SIDE : RIGHT_SIDE;
            }

            // The vertical segment from p1 to p2 sits between the two legs; only the first and
            // last segments touch the boxes.
            body.Add(firstSegment);
            body.Add(new EdgeSegmentLineImpl(p1, p2));
            body.Add(lastSegment);

            return body;

        }

        /// <summary>
        /// Tells whether the segment crosses the container of the vertex at the edge's level.
        /// Crossing it does not count when that container also holds the other box, unless the
        /// vertex's own box is crossed. A vertex without such a container is never crossed.
        /// </summary>
        private bool crossesContainer(EdgeSegmentLine middleSegment, Vertex vertex, Graph edgeGraph,
            Rectangle ownBox, Rectangle otherBox)
        {
            Vertex container = this.getParentOfEdgeLevel(vertex, edgeGraph);
            if (container == null)
            {
                return false;
            }
            Rectangle bounds = container.getBoundsTo(System.Drawing.Rectangle.Empty);
            // Rectangle.Contains(otherBox) is true only when otherBox lies wholly inside the
            // container bounds.
            return middleSegment.intersectsWithRectangle(bounds)
                && (!bounds.Contains(otherBox) || middleSegment.intersectsWithRectangle(ownBox));
        }

        /// <summary>
        /// Walks up from the vertex to the ancestor whose parent is the edge's graph; a vertex
        /// already at that level is returned as it is, and null comes back if the vertex is null or
        /// the chain ends first.
        /// </summary>
        private Vertex getParentOfEdgeLevel(Vertex vertex, Graph edgeGraph)
        {
            Vertex v = vertex;
            while (v != null && !ReferenceEquals(v.getParent(), edgeGraph))
            {
                v = v.getParent();
            }
            return v;
        }

        /// <summary>
        /// Builds five segments with four bends: the edge leaves the start box through one side,
        /// runs outward, crosses above or below both ends, and enters the end box through the
        /// opposite side. Invalid inputs give an empty list; an end with no ancestor directly under
        /// the edge's parent gives null.
        /// </summary>
        private IList calculateOppositeSidesBody(Edge edge, EdgeSegmentLine guideLine, LineDetails lineDetails)
        {
            ArrayList body = new ArrayList();
            if (guideLine == null || !guideLine.Valid || lineDetails == null || !lineDetails.Valid)
            {
                return body;
            }

            Point p1 = guideLine.OutPoint;
            Point p2 = guideLine.InPoint;

            // in case edge boxes do not intersect - choose a horizontal line, where segment against vertical side of start box
            // is longer. This can help avoiding segment overlapping.  
            sbyte startBoxAttachSide = lineDetails.StartBox.Left >= lineDetails.EndBox.Left
                ? RIGHT_SIDE
                : LEFT_SIDE;
            // The end box always takes the side opposite the start's: when the start box's left is
            // at or beyond the end box's left, the start uses RIGHT_SIDE and the end uses
            // LEFT_SIDE, and the reverse otherwise.
            sbyte endBoxAttachSide = startBoxAttachSide == LEFT_SIDE ? RIGHT_SIDE : LEFT_SIDE;
                    

            int startAttachSideMainCoord = BoxInfo.getSideConstantCoordinateValue(lineDetails.StartBox, startBoxAttachSide);
            int endAttachSideMainCoord = BoxInfo.getSideConstantCoordinateValue(lineDetails.EndBox, endBoxAttachSide);

            // Both ends are lifted to their ancestors directly under the edge's parent, so the top
            // and bottom used below belong to those containers rather than to nested vertices.
            Vertex startVertex = (Vertex) edge.getStart();
            while (startVertex != null && !ReferenceEquals(startVertex.getParent(), edge.getParent()))
            {
                startVertex = startVertex.getParent();
            }
            Vertex endVertex = (Vertex) edge.getEnd();
            while (endVertex != null && !ReferenceEquals(endVertex.getParent(), edge.getParent()))
            {
                endVertex = endVertex.getParent();
            }

            if (startVertex == null || endVertex == null)
            {
                // input data was corrupted
                return null;
            }

            Point pl = new Point(startAttachSideMainCoord, p1.Y);
            Point pr = new Point(endAttachSideMainCoord, p2.Y);

            Rectangle startVertexBox = startVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
            Rectangle endVertexBox = endVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
            // The horizontal run lies just outside the combined vertical extent of both ancestor
            // boxes, above the top-most top or below the bottom-most bottom (see getYCoord).
            int midCoord = getYCoord(edge, pl, pr, Math.Min(startVertexBox.Top, endVertexBox.Top),
                Math.Max(startVertexBox.Bottom, endVertexBox.Bottom));

            int midYCoord = midCoord;
            // Each vertical leg is searched outside both side coordinates, toward its own box's
            // attach side; e.g. start coordinate 360 on the right and end coordinate 100 on the
            // left give x 375 and 85 before any overlap shifts.
            int firstSideMidreachPointValue = getXCoordFromOneSide(edge, pl, new Point(endAttachSideMainCoord, midYCoord),
                startBoxAttachSide == RIGHT_SIDE);
            int secondSideMidreachPointValue = getXCoordFromOneSide(edge, pr,
                new Point(startAttachSideMainCoord, midYCoord), endBoxAttachSide == RIGHT_SIDE);

            // The resulting path is pl, (x1, pl.Y), (x1, midY), (x2, midY), (x2, pr.Y), pr.
            Point firstMidPoint = new Point(firstSideMidreachPointValue, pl.Y);
            Point secondMidPoint = new Point(firstSideMidreachPointValue, midYCoord);
            Point thirdMidPoint = new Point(secondSideMidreachPointValue, midYCoord);
            Point lastMidPoint = new Point(secondSideMidreachPointValue, pr.Y);

            body.Add(new EdgeSegmentLineImpl(pl, firstMidPoint));
            body.Add(new EdgeSegmentLineImpl(firstMidPoint, secondMidPoint));
            body.Add(new EdgeSegmentLineImpl(secondMidPoint, thirdMidPoint));
            body.Add(new EdgeSegmentLineImpl(thirdMidPoint, lastMidPoint));
            body.Add(new EdgeSegmentLineImpl(lastMidPoint, pr));

            return body;
        }

        /// <summary>
        /// Attaches each end to the side chosen by lineDetails: one bend when exactly one side is
        /// vertical, two bends when both sides have the same orientation. The guide line alone is
        /// kept when it already meets both sides at right angles. Invalid input gives an empty
        /// list, and null comes back when no free vertical line is found between two vertical
        /// sides. Only a run that reaches the end writes the buffered log.
        /// </summary>
        private IList calculateNearestSidesBody(Edge edge, EdgeSegmentLine guideLine, LineDetails lineDetails)
        {
            System.Text.StringBuilder logger = LoggingCenter.createBuffer(LoggingCenter.OrthogonalAttachLogger, 0);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "calculate orthogonal body ", logger);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, logger);
            LoggingCenter.appendToBuffer("[in] --> edge = ", edge, logger);
            LoggingCenter.appendToBuffer("[in] --> guideLine = ", guideLine, logger);
            LoggingCenter.appendToBuffer("[in] --> lineDetails = ", lineDetails, logger);
            
            ArrayList orthogonalBody = new ArrayList();
            if (guideLine == null || !guideLine.Valid || lineDetails == null || !lineDetails.Valid)
            {
                return orthogonalBody;
            }
            // Only vertex ends can be circular; an end on another edge counts as not circular.
            bool startIsCircularVertex = edge.startIsVertex()
                ? ((Vertex) edge.getStart()).getDescriptor().Constraints.getBoolConstraint(CIRCULAR_CONSTRAINT)
                : false;
            bool endIsCircularVertex = edge.endIsVertex()
                ? ((Vertex) edge.getEnd()).getDescriptor().Constraints.getBoolConstraint(CIRCULAR_CONSTRAINT)
                : false;

            LoggingCenter.appendToBuffer(".. startIsCircularVertex = " + startIsCircularVertex, logger);
            LoggingCenter.appendToBuffer(".. endIsCircularVertex = " + endIsCircularVertex, logger);

            sbyte startAttachSide = lineDetails.StartAttachSide;
            sbyte endAttachSide = lineDetails.EndAttachSide;

            Point p1 = guideLine.OutPoint;
            Point p2 = guideLine.InPoint;

            bool verticalStartSide = BoxInfo.sideIsVertical(startAttachSide);
            bool verticalEndSide = BoxInfo.sideIsVertical(endAttachSide);

            // try to build body based on guideline, that could be correct already
            if (OrthogonalEdgeRepresentationUtil.segmentIsVertical(guideLine) && !verticalStartSide && !verticalEndSide
                || OrthogonalEdgeRepresentationUtil.segmentIsHorizontal(guideLine) && verticalStartSide && verticalEndSide)
            {
                // A vertical guide line between two non-vertical sides, or a horizontal one
                // between two vertical sides, already meets both at right angles and becomes a
                // one-segment body.
                orthogonalBody.Add(guideLine);
                return orthogonalBody;
            }
            
            int startAttachSideMainCoord = BoxInfo.getSideConstantCoordinateValue(lineDetails.StartBox, startAttachSide);
            int endAttachSideMainCoord = BoxInfo.getSideConstantCoordinateValue(lineDetails.EndBox, endAttachSide);
            LoggingCenter.appendToBuffer(".. startAttachSideMainCoord = " + startAttachSideMainCoord, logger);
            LoggingCenter.appendToBuffer(".. endAttachSideMainCoord = " + endAttachSideMainCoord, logger);

            // coorect start and end points to circular vertex if needed
            System.Drawing.Point startPort = p1;
            System.Drawing.Point endPort = p2;


            // One LineSegment is reused as the output of getSideLineTo for both ends.
            LineSegment linToBuilder = new LineSegment(); // just for optimization
            if (startIsCircularVertex)
            {
                bool attachSideIsVertical = BoxInfo.getSideConstantCoordinate(startAttachSide);
                BoxInfo.getSideLineTo(lineDetails.StartBox, startAttachSide, linToBuilder);

                // For a circular end, the port gets the side's constant coordinate on one axis and
                // the center of that side's line on the other, placing it mid-side instead of
                // where the guide line met the box.
                BoxInfo.setPointCoordinate(ref startPort, startAttachSideMainCoord, attachSideIsVertical);
                // set the other coordinater in the middle according to side orientation
                BoxInfo.setPointCoordinate(ref startPort, (int) linToBuilder.Center, !attachSideIsVertical);
                LoggingCenter.appendToBuffer(".. startPort (coorcted with circular vert)= ", startPort, logger);
            }

            if (endIsCircularVertex)
            {
                bool attachSideIsVertical = BoxInfo.getSideConstantCoordinate(endAttachSide);
                BoxInfo.getSideLineTo(lineDetails.EndBox, endAttachSide, linToBuilder);

                // Same mid-side correction for the end port.
                BoxInfo.setPointCoordinate(ref endPort, endAttachSideMainCoord, attachSideIsVertical);
                // set the other coordinater in the middle according to side orientation
                BoxInfo.setPointCoordinate(ref endPort, (int) linToBuilder.Center, !attachSideIsVertical);
                
                LoggingCenter.appendToBuffer(".. endPort (coorcted with circular vert)= ", endPort, logger);
            }

            // Equal orientation needs two bends; different orientation needs one.
            if (verticalStartSide == verticalEndSide)
            {
                LoggingCenter.appendToBuffer(".... create body with two bends (verticality is the same) ", logger);
                // if the sides have the same orientation;
                int midMainCoord = (startAttachSideMainCoord + endAttachSideMainCoord) / 2;
                Point firstAddedPoint;
                Point secondAddedPoint;

                // With vertical sides the middle segment is vertical; without a gap above 30 it
                // takes the plain average, e.g. sides at 100 and 120 give 110 with no search.
                if (verticalStartSide /* && vertical end side */)
                {
                    // enough distance between the sides
                    if (Math.Abs(startAttachSideMainCoord - endAttachSideMainCoord) > MIN_SIDE_DISTANCE_DOUBLED)
                    {
                        // vertical line between the sides of the vertexes
                        midMainCoord = getXCoordBetweenSides(edge, new Point(startAttachSideMainCoord, startPort.Y), new Point(endAttachSideMainCoord, endPort.Y));
                        // int.MaxValue is the failure value of the search; returning null makes
                        // attach drop this body and clear differentAttachSides.
                        if (midMainCoord == int.MaxValue)
                        {
                            // stop calculations something wrong
                            return null;
                        }
                    }
                    // E.g. sides at x 100 and 300 with ports (100, 50) and (300, 120) and a free
                    // line at 200 give (100, 50), (200, 50), (200, 120), (300, 120).
                    firstAddedPoint = new Point(midMainCoord, startPort.Y);
                    secondAddedPoint = new Point(midMainCoord, endPort.Y);
                }
                else
                {
                    // With horizontal sides the middle segment is horizontal at the average of the
                    // two side coordinates, with no overlap search.
                    firstAddedPoint = new Point(startPort.X, midMainCoord);
                    secondAddedPoint = new Point(endPort.X, midMainCoord);
                }

                LoggingCenter.appendToBuffer(".. midMainCoord = " + midMainCoord, logger);
                LoggingCenter.appendToBuffer(".. firstAddedPoint = ", firstAddedPoint, logger);
                LoggingCenter.appendToBuffer(".. secondAddedPoint = ", secondAddedPoint, logger);

                orthogonalBody.Add(new EdgeSegmentLineImpl(startPort, firstAddedPoint));
                orthogonalBody.Add(new EdgeSegmentLineImpl(firstAddedPoint, secondAddedPoint));
                orthogonalBody.Add(new EdgeSegmentLineImpl(secondAddedPoint, endPort));
            }
            else
            {
                LoggingCenter.appendToBuffer(".... create body with one bend (verticality is different) ", logger);

                Point theOnlyAddedPoint;
                // With a vertical start side the bend takes x from the end port and y from the
                // start port, so the first segment is horizontal; otherwise it is the reverse.
                // E.g. ports (10, 20) and (90, 70) bend at (90, 20) or at (10, 70).
                if (verticalStartSide)
                {
                    theOnlyAddedPoint = new Point(endPort.X, startPort.Y);
                }
                else
                {
                    theOnlyAddedPoint = new Point(startPort.X, endPort.Y);
                }
                LoggingCenter.appendToBuffer(".. theOnlyBend = ", theOnlyAddedPoint, logger);
                orthogonalBody.Add(new EdgeSegmentLineImpl(startPort, theOnlyAddedPoint));
                orthogonalBody.Add(new EdgeSegmentLineImpl(theOnlyAddedPoint, endPort));
            }
            LoggingCenter.appendToBuffer("[out] <-- orthogonalBody = ",orthogonalBody, logger);
            LoggingCenter.OrthogonalAttachLogger.log(0, LoggingCenter.clearBuffer(logger));

            return orthogonalBody;
        }

        // given 2 points where both have vertical attachment, method finds a vertical line that can intersect 
        // line segments with right or left side of the edge vertexs.			
        private int getXCoordBetweenSides(Edge edge, Point start, Point end)
        {
            // Tries x values around the midpoint of the two sides in alternating order, +offset
            // then -offset, with offset growing by step after each pair, and rescans all other
            // edges after each move. When a candidate leaves the range kept MIN_SIDE_SHIFT inside
            // both sides, the search restarts at the midpoint with step0 halved; once step0 falls
            // below END_STEP it returns int.MaxValue.
            int delta = 0;
            int step0 = START_STEP;
            int step = step0;
            int offset = step0;
            int startCoord = (start.X + end.X) / 2;
            bool direction = true;
            ArrayList edgesInContainer = new ArrayList(edge.ParentGraph.edges());

            bool allChecked = false;
            while (!allChecked)
            {
                allChecked = true;
                Point upper = new Point(startCoord + delta, start.Y);
                Point lower = new Point(startCoord + delta, end.Y);
                for (int i = 0; i < edgesInContainer.Count; i++)
                {
                    Edge checkEdge = (Edge) edgesInContainer[i];
                    if (!ReferenceEquals(checkEdge, edge) && EdgeOverlapsLine(checkEdge, upper, lower))
                    {
                        allChecked = false;
                        delta = direction ? offset : -offset;
                        direction = !direction;
                        if (direction)
                        {
                            offset += step;
                        }
                        int xValue = delta + startCoord;
                        // E.g. sides at 100 and 200 allow x from 115 to 185; if every line
                        // clashes, the passes try 150, 174, 126 (198 fails), then 150, 162, 138
                        // (186 fails), then 150, 156, 144, 168, 132, 180, 120 (192 fails), and
                        // halving to 3 returns int.MaxValue.
                        if (xValue <= (Math.Max(start.X, end.X) - MIN_SIDE_SHIFT)
                            && xValue >= (Math.Min(start.X, end.X) + MIN_SIDE_SHIFT))
                        {
                            break;
                        }
                        else
                        {
                            delta = 0;
                            step0 = step0 >> 1;
                            if (step0 < END_STEP)
                            {
                                // to exit with error
                                return int.MaxValue;
                            }
                            step = step0 << 1;
                            offset = step0;
                            direction = true;
                            break;
                        }
                    }
                }
            }

            return startCoord + delta;
        }

        /// <summary>
        /// Finds x for a vertical line from start.Y to end.Y. It starts MIN_SIDE_SHIFT beyond the
        /// larger x (right) or the smaller x (left) of the two points and moves outward by END_STEP
        /// while any other edge overlaps. Once the shift exceeds MAX_SIDE_DISTANCE, after 26 steps
        /// of 6 (156 &gt; 150), it returns the unshifted start coordinate.
        /// </summary>
        private int getXCoordFromOneSide(Edge edge, Point start, Point end, bool right)
        {
            int delta = 0;
            int step = END_STEP;
            int startCoord = right ? (Math.Max(start.X, end.X) + MIN_SIDE_SHIFT) : (Math.Min(start.X, end.X) - MIN_SIDE_SHIFT);
            ArrayList edgesInContainer = new ArrayList(edge.ParentGraph.edges());

            bool allChecked = false;
            while (!allChecked)
            {
                allChecked = true;
                Point upper = new Point(startCoord + delta, start.Y);
                Point lower = new Point(startCoord + delta, end.Y);
                for (int i = 0; i < edgesInContainer.Count; i++)
                {
                    Edge checkEdge = (Edge) edgesInContainer[i];
                    // The edge being attached is skipped, so its own current body never blocks the
                    // search.
                    if (!ReferenceEquals(checkEdge, edge) && EdgeOverlapsLine(checkEdge, upper, lower))
                    {
                        allChecked = false;
                        delta += right ? step : -step;
                        if (Math.Abs(delta) > (MAX_SIDE_DISTANCE))
                        {
                            return startCoord;
                        }
                        break;
                    }
                }
            }

            return startCoord + delta;
        }


        /// <summary>
        /// The same search along y: a horizontal test line from left.X to right.X starts at left.Y
        /// + 15 when down and at left.Y - 15 otherwise, and right.Y is not used. It moves by
        /// END_STEP in that direction until no other edge overlaps, and falls back to the start
        /// value once the shift passes MAX_SIDE_DISTANCE.
        /// </summary>
        private int getYCoordFromOneSide(Edge edge, Point left, Point right, bool down)
        {
            int delta = 0;
            int step = END_STEP;
            int startCoord = down ? (left.Y + MIN_V_SIDE_DISTANCE) : (left.Y - MIN_V_SIDE_DISTANCE);
            ArrayList edgesInContainer = new ArrayList(edge.ParentGraph.edges());

            bool allChecked = false;
            while (!allChecked)
            {
                allChecked = true;
                Point upper = new Point(left.X, startCoord + delta);
                Point lower = new Point(right.X, startCoord + delta);
                for (int i = 0; i < edgesInContainer.Count; i++)
                {
                    Edge checkEdge = (Edge) edgesInContainer[i];
                    if (!ReferenceEquals(checkEdge, edge) && EdgeOverlapsLine(checkEdge, upper, lower))
                    {
                        allChecked = false;
                        delta += down ? step : -step;
                        if (Math.Abs(delta) > (MAX_SIDE_DISTANCE))
                        {
                            return startCoord;
                        }
                        break;
                    }
                }
            }

            return startCoord + delta;
        }


        /// <summary>
        /// Goes over YTop when the lower point is closer to YTop than the upper point is to
        /// YBottom, and under YBottom otherwise. E.g. YTop 0, YBottom 200 and points at y 50 and 80
        /// give 80 &lt; 150, so the search starts at -15 and moves toward smaller y. The test line
        /// is widened by 40 beyond the points' x range on both sides.
        /// </summary>
        private int getYCoord(Edge edge, Point start, Point end, int YTop, int YBottom)
        {
            bool topOrBottom = Math.Max(start.Y, end.Y) - YTop < YBottom - Math.Min(start.Y, end.Y);
            int commonXMin = Math.Min(start.X, end.X);
            int commonXMax = Math.Max(start.X, end.X);
            if (topOrBottom)
                return getYCoordFromOneSide(edge, new Point(commonXMin - 40, YTop), new Point(commonXMax + 40, YTop),
                    false);
            else
                return getYCoordFromOneSide(edge, new Point(commonXMin - 40, YBottom),
                    new Point(commonXMax + 40, YBottom), true);
        }

        // check if the line "overlaps" line represented by two points given as a parameters
        private bool EdgeOverlapsLine(Edge edge, Point lineStart, Point lineEnd)
        {
            // A test line with equal x values is treated as vertical and compared only with
            // vertical segments; any other test line is compared only with non-vertical segments,
            // and non-line segments are ignored.
            bool verticalLine = lineStart.X == lineEnd.X;
            foreach (EdgeSegment s in edge.Body.segments())
            {
                if (s is EdgeSegmentLine)
                {
                    EdgeSegmentLine line = (EdgeSegmentLine) s;
                    if (verticalLine)
                    {
                        if (!line.Vertical)
                        {
                            continue;
                        }
                        // first check "x" condition
                        if (lineStart.X < (line.OutPoint.X - MIN_DISTANCE))
                            continue;
                        // Only the segment's OutPoint.X is compared, within MIN_DISTANCE: a test x
                        // of 150 matches vertical segments at 147 to 153.
                        if (lineStart.X > (line.OutPoint.X + MIN_DISTANCE))
                            continue;

                        // now check "y" condition
                        int ys1 = Math.Min(lineStart.Y, lineEnd.Y);
                        int ye1 = Math.Max(lineStart.Y, lineEnd.Y);
                        int ys2 = Math.Min(line.InPoint.Y, line.OutPoint.Y);
                        int ye2 = Math.Max(line.InPoint.Y, line.OutPoint.Y);

                        // Ranges that only touch count as overlapping: test 0..50 against 50..90
                        // gives max 50, which is not greater than min 50, so the result is true.
                        if (Math.Max(ys1, ys2) > Math.Min(ye1, ye2))
                        {
                            continue;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // horizontal line
                        if (!line.Vertical)
                        {
                            // The horizontal case compares the test y with the segment's
                            // OutPoint.Y within MIN_DISTANCE, then requires the x ranges to
                            // overlap, touching ends included.
                            if (lineStart.Y >= (line.OutPoint.Y - MIN_DISTANCE))
                            {
                                if (lineStart.Y <= (line.OutPoint.Y + MIN_DISTANCE))
                                {
                                    int xs1 = Math.Min(lineStart.X, lineEnd.X);
                                    int xs2 = Math.Min(line.InPoint.X, line.OutPoint.X);
                                    int xe1 = Math.Max(lineStart.X, lineEnd.X);
                                    int xe2 = Math.Max(line.InPoint.X, line.OutPoint.X);
                                    if (Math.Max(xs1, xs2) <= Math.Min(xe1, xe2))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
