/*
 * Computes a straight, single-segment body for a graph edge from the bounds of its two vertices
 * and the edges already attached around them. attach runs init, which classifies the pair of boxes
 * as overlapping, sharing an x range, sharing a y range or diagonal, may swap the boxes so the
 * start box lies lower or further right, and picks the side of each box to attach to.
 * processIncidentEdges then sorts the other edges on those sides into left, center and right
 * lists, and one of three calculations places the two end points between those neighbours. The
 * result is written back in the edge's real direction, and clear resets the shared fields
 * afterwards, so one instance serves one attach call at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using System.Drawing;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
/// <summary>
/// <p>SimpleLinearAttacher for concrete purpose runs defaultAttach.Algorithm of attaching an edge to a pair of vertexes
/// for, guide type associated with defaultLayout(EdgeBodyCalculator). That
/// is according to the presentation .../docs/LinearEdgeAttach.doc</p>
/// </summary>
public class SimpleLinearAttacher : EdgeAttacher
{
    /// <summary>
    /// Spacing threshold in layout units with three uses: getIntersection drops shorter boundary
    /// overlaps, calculateDefalutBodyForIntersectingCase uses it as the floor of the acceptable
    /// straight length, and the angling case shifts an attach point this far past its neighbours.
    /// </summary>
    private const int MIN_EDGE_STEP = 15;

    /// <summary>
    /// Case codes held in myCase. init picks one, attach dispatches on it and getCaseName maps it
    /// back to text; OVERLAP is chosen when the boxes share both an x range and a y range.
    /// </summary>
    private const sbyte Y_INTERSECT = 1;
    private const sbyte LEFT_ANGLE = 2;
    private const sbyte X_INTERSECT = 4;
    private const sbyte RIGHT_ANGLE = 16;
    private const sbyte OVERLAP = 0;

    /// <summary>
    /// Indexes into the three-slot array filled by processInicdentEdgesForVertex, so
    /// IncidentEdgeInfo.GuideCase has to return one of these values.
    /// </summary>
    internal const sbyte LEFT_EDGE = 0;
    internal const sbyte CENTER_EDGE = 1;
    internal const sbyte RIGHT_EDGE = 2;

    /// <summary>
    /// Search directions for the obstacle lookups: false walks toward smaller coordinates on the
    /// side, true toward larger ones.
    /// </summary>
    private const bool DIRECTION_TO_MIN = false;
    private const bool DIRECTION_TO_MAX = true;

    /// <summary>
    /// Shared instance, created on first read of Instance.
    /// </summary>
    private static SimpleLinearAttacher ourAttacher = null;

    /// <summary>
    /// Per-call state: init sets it, the calculation methods read it, and clear resets it in
    /// attach's finally block.
    /// </summary>
    private Edge myEdge;
    private Graph myParentGraph;
    private PlaneSegment myBodySceleton;
    /// <summary>
    /// Boxes after normalization. init may swap them, so myStartBox can belong to the edge's end
    /// vertex; myEdgeIsReverced records this.
    /// </summary>
    private Rectangle myStartBox;
    private Rectangle myEndBox;
    /// <summary>
    /// Segments covering the chosen attach side of each box. Attach points, guides and obstacle
    /// fallbacks are all measured along them.
    /// </summary>
    private LineSegment myStartAttachSideSegment;
    private LineSegment myEndAttachSideSegment;
    private sbyte myStartAttachSide;
    private sbyte myEndAttachSide;
    private bool myEdgeIsReverced;
    private sbyte myCase;
    /// <summary>
    /// Infos of the other edges on each attach side, sorted ascending by attach point, or null when
    /// no valid info landed in that group.
    /// </summary>
    private IList myStartLeftIncidentEdges;
    private IList myStartCenterIncidentEdges;
    private IList myStartRightIncidentEdges;
    private IList myEndLeftIncidentEdges;
    private IList myEndCenterIncidentEdges;
    private IList myEndRightIncidentEdges;
    /// <summary>
    /// Overlap of the two boxes' projections on the shared axis. Only set in the X_INTERSECT and
    /// Y_INTERSECT cases.
    /// </summary>
    private LineSegment myIntersection;
    /// <summary>
    /// Slope measure from getTG. separateNeighboursOnTG compares each neighbour's TG with it, so it
    /// must be set before the angling guide points are computed.
    /// </summary>
    private double myTgSlopeRatio;

    /// <summary>
    /// Lazily creates the shared instance on first access and returns the same object afterwards.
    /// </summary>
    internal static SimpleLinearAttacher Instance
    {
        get
        {
            if (ourAttacher == null)
            {
                ourAttacher = new SimpleLinearAttacher();
            }
            return ourAttacher;
        }
    }

    /// <summary>
    /// Follows the box swap, so this vertex always owns myStartBox; EndVertex below mirrors it for
    /// myEndBox.
    /// </summary>
    private Vertex StartVertex
    {
        get
        {
            if (myEdgeIsReverced)
                return (Vertex)myEdge.getEnd();
            return (Vertex)myEdge.getStart();
        }
    }
    private Vertex EndVertex
    {
        get
        {
            if (myEdgeIsReverced)
                return (Vertex)myEdge.getStart();
            return (Vertex)myEdge.getEnd();
        }
    }

    protected internal SimpleLinearAttacher()//has to be not public
    {
    }
    /// <summary> 
    /// attachs edge body(that is rapresented by no more then five points sequence. The first and
    /// the last for attach points and other's(three, correspondly) for "straight attach area .That
    /// is line that is enough far from vertex, for not being covered by attach points of adjusting
    /// edges.
    /// </summary>
    public virtual void attach(Edge edge)
    {
        // The finally block runs clear even when init refuses the edge or a step throws, so no
        // box, list or case from this edge reaches the next call.
        try
        {
            if (!init(edge))//initialize consistent state
            {
                return;//refuse working on non valid nodes
            }
            // Marks the old attach points as empty (Point.Empty) before anything is recomputed.
            nullEndPoints();
            // Must run before the case calculation, because every one of the three calculations
            // reads the incident edge lists.
            processIncidentEdges();
            if (myCase == OVERLAP) //if boxes are overlapping set endPoints array for vertexes.
            {
                calculateDefalutBodyForOverlappingCase();
            }
            else if (myCase == X_INTERSECT || myCase == Y_INTERSECT)
            {
                calculateDefalutBodyForIntersectingCase();
            }
            else
            {
                calculateDefaultBodyForAnglingCase();
            }
            // The body is replaced by one line segment. When the boxes were swapped, the
            // skeleton's points are swapped back, so the segment runs from the edge's start vertex
            // to its end vertex.
            edge.Body.reset(null);
            edge.Body.addSegment(new EdgeSegmentLineImpl(myEdgeIsReverced ? myBodySceleton.EndPoint : myBodySceleton.StartPoint, myEdgeIsReverced ? myBodySceleton.StartPoint : myBodySceleton.EndPoint));
        }
        finally
        {
            clear();
        }
    }
    /// <summary>
    /// Reports whether the stored attach point at one end (the first core segment's out point for
    /// start, the last one's in point for end) lies on the vertex box. A null edge, a body without
    /// core segments, an empty box or an empty attach point all give false.
    /// </summary>
    public virtual bool checkAttach(Edge edge, bool start)
    {
        if (edge == null ||
            edge.Body.CoreSegmentsAmount < 1)
        {
            return false;
        }

        GraphElement element = start ? edge.getStart() : edge.getEnd();
        Rectangle shape = element.getBoundsTo(Rectangle.Empty);
        if (shape.IsEmpty)
        {
            return false;
        }
        Point attachPoint = start ?
              edge.Body.FirstCoreSegment.OutPoint : edge.Body.LastCoreSegment.InPoint;
        if (attachPoint.IsEmpty)
        {
            return false;
        }

        // Allowed distance for the side test. The point passes if pointBelongToSide accepts it for
        // any of the four side codes listed.
        int criticalDelta = 1;
        return
              BoxInfo.pointBelongToSide(shape, 18, attachPoint, criticalDelta)
              || BoxInfo.pointBelongToSide(shape, 12, attachPoint, criticalDelta)
              || BoxInfo.pointBelongToSide(shape, 14, attachPoint, criticalDelta)
              || BoxInfo.pointBelongToSide(shape, 16, attachPoint, criticalDelta);
    }

    /// <summary>
    /// Point.Empty is the marker for a missing attach point; checkAttach rejects the same value. A
    /// missing body or missing first or last segment is simply skipped.
    /// </summary>
    private void nullEndPoints()
    {
        SimpleEdgeBody body = myEdge.Body;
        if (body == null)
        {
            return;
        }

        EdgeSegmentLine firstLine = body.FirstCoreSegment;

        if (firstLine != null)
        {
            firstLine.OutPoint = Point.Empty;

        }
        EdgeSegmentLine secondLine = body.LastCoreSegment;

        if (secondLine != null)
        {
            secondLine.InPoint = Point.Empty;
        }
    }

    /// <summary>
    /// Method initializes node's inner variables. 
    /// </summary>
    /// <param name="edge">Edge specified node. </param>
    /// <returns> true, if operation has succeeded, not success otherwise.
    /// </returns>
    private bool init(Edge edge)
    {
        // A null edge, a missing parent graph or a missing start or end vertex makes attach stop
        // before it writes any body. myEdge and myParentGraph may already be set at that point,
        // and clear wipes them.
        if (edge == null)
        {
            return false;
        }
        Graph parent = edge.ParentGraph;
        if (parent == null)
        {
            return false;
        }
        myEdge = edge;
        myParentGraph = parent;

        Vertex element = (Vertex)myEdge.getStart();
        if (element == null)
        {
            return false;
        }
        myStartBox = element.getBoundsTo(Rectangle.Empty);
        element = (Vertex)myEdge.getEnd();
        if (element == null)
        {
            return false;
        }
        myEndBox = element.getBoundsTo(Rectangle.Empty);

        // Reset here because the case branches below only set these when they apply, and later
        // steps read them.
        myEdgeIsReverced = false;
        myIntersection = null;

        bool caseIsX = true;
        bool caseIsY = false;
        LineSegment xIntersection = getIntersection(caseIsX);
        LineSegment yIntersection = getIntersection(caseIsY);

        // Both projections overlap gives OVERLAP. Only x gives X_INTERSECT, only y gives
        // Y_INTERSECT, and neither gives one of the two angle cases.
        if (xIntersection != null && yIntersection != null)
        {
            myCase = OVERLAP;
        }
        else if (xIntersection != null && yIntersection == null)
        {
            // The boxes share an x range, so one box lies above the other. After the possible swap
            // the start box has the larger Y, and the body joins the start box's TOP_SIDE to the
            // end box's BOTTOM_SIDE.
            myCase = X_INTERSECT;
            myIntersection = xIntersection;
            if (myStartBox.Y < myEndBox.Y)
                reverceBoxesAndMarkTheSituation();
            myStartAttachSide = BoxInfo.TOP_SIDE;
            myEndAttachSide = BoxInfo.BOTTOM_SIDE;
        }
        else if (xIntersection == null && yIntersection != null)
        {
            // The boxes share a y range, so they sit side by side. After the possible swap the
            // start box has the larger X and attaches on LEFT_SIDE, while the end box attaches on
            // RIGHT_SIDE.
            myCase = Y_INTERSECT;
            myIntersection = yIntersection;
            if (myStartBox.X < myEndBox.X)
                reverceBoxesAndMarkTheSituation();
            myStartAttachSide = BoxInfo.LEFT_SIDE;
            myEndAttachSide = BoxInfo.RIGHT_SIDE;
        }
        else
        {
            // Diagonal placement. The start box is again normalized to the larger Y; the X
            // comparison then picks RIGHT_ANGLE or LEFT_ANGLE and seeds myTgSlopeRatio from a pair
            // of corners of the two boxes.
            myStartAttachSide = BoxInfo.TOP_SIDE;
            myEndAttachSide = BoxInfo.BOTTOM_SIDE;
            if (myStartBox.Y < myEndBox.Y)
                reverceBoxesAndMarkTheSituation();
            if (myStartBox.X < myEndBox.X)
            {
                Point startPoint = BoxInfo.getCornerTo(myStartBox, 13);
                Point endPoint = BoxInfo.getCornerTo(myEndBox, 17);
                myTgSlopeRatio = getTG(startPoint, endPoint);
                myCase = RIGHT_ANGLE;
            }
            else
            {
                Point startPoint = BoxInfo.getCornerTo(myStartBox, 11);
                Point endPoint = BoxInfo.getCornerTo(myEndBox, 15);
                myTgSlopeRatio = getTG(startPoint, endPoint);
                myCase = LEFT_ANGLE;
            }
        }
        // Side segments are taken after any swap, so they belong to the normalized boxes.
        myStartAttachSideSegment = BoxInfo.getSideLineTo(myStartBox, myStartAttachSide, new LineSegment());
        myEndAttachSideSegment = BoxInfo.getSideLineTo(myEndBox, myEndAttachSide, new LineSegment());
        return true;
    }
    /// <param name="coordinate">coordinative ancor: true x, false y </param>
    private LineSegment getIntersection(bool coordinate)
    {
        // Returns the overlap of the boxes' projections on x (true) or y (false), or null when
        // there is none.
        LineSegment result = null;
        if (coordinate)
        {
            result = BoxInfo.getBoxesXIntersectionTo(myStartBox, myEndBox, new LineSegment());
        }
        else
        {
            result = BoxInfo.getBoxesYIntersectionTo(myStartBox, myEndBox, new LineSegment());
            // The y overlap is returned as computed. Only the x overlap goes through the
            // short-boundary filter below.
            return result;
        }
        if (result == null)
        {
            return null;
        }
        // An x overlap is discarded when it touches an edge of either box, is at most
        // MIN_EDGE_STEP long and does not exactly span either box. Example: start X 0 width 100
        // and end X 90 width 100 give [90,100]; its Min equals the end box's X and its length is
        // 10, so null is returned and the pair is not treated as X_INTERSECT.
        bool segmentIsBoundary = coordinate ? isBoundingSegment(result, myStartBox.X, myStartBox.Width) || isBoundingSegment(result, myEndBox.X, myEndBox.Width)
                                                : isBoundingSegment(result, myStartBox.Y, myStartBox.Height) || isBoundingSegment(result, myEndBox.Y, myEndBox.Height);
        bool FiftyEnough = segmentCoversBox(coordinate, result, myStartBox);
        bool EndEnough = segmentCoversBox(coordinate, result, myEndBox);
        if (segmentIsBoundary && result.Length <= MIN_EDGE_STEP && !FiftyEnough && !EndEnough)
        {
            return null;
        }
        return result;
    }
    private bool segmentCoversBox(bool coordinate, LineSegment segment, Rectangle box)
    {
        // True when the truncated bounds of the segment equal the box's span on the chosen axis,
        // from X (or Y) to X+Width (or Y+Height).
        return (int)segment.Min == BoxInfo.getPointCoordinate(box.X, box.Y, coordinate) && (int)segment.Max == BoxInfo.getPointCoordinate(box.X + box.Width, box.Y + box.Height, coordinate);
    }

    private bool isBoundingSegment(LineSegment segment, int start, int size)
    {
        // A zero-sized box never counts, even if the segment ends on its coordinate.
        if (size == 0)
        {
            return false;
        }
        return (int)segment.Min == start || (int)segment.Min == start + size || (int)segment.Max == start || (int)segment.Max == start + size;
    }
    /// <summary>
    /// Swaps the normalized boxes and flags the reversal. StartVertex, EndVertex and attach use the
    /// flag to map back to the real edge ends.
    /// </summary>
    private void reverceBoxesAndMarkTheSituation()
    {
        Rectangle temp = myStartBox;
        myStartBox = myEndBox;
        myEndBox = temp;
        myEdgeIsReverced = true;
    }
    /// <summary>
    /// Builds a line through both points and returns the absolute value of its ctgPHY, so the
    /// result does not depend on the order of the points.
    /// </summary>
    public virtual double getTG(Point p1, Point p2)
    {
        PlaneLine line = new PlaneLine();
        line.setGeneratrixPoints(p1, p2);
        return Math.Abs(line.ctgPHY());
    }
    /// <summary>
    /// processes edges and sets corresponding edge list variables
    /// </summary>
    private void processIncidentEdges()
    {
        // One three-slot array, indexed by LEFT_EDGE, CENTER_EDGE and RIGHT_EDGE, is filled for
        // the start vertex and then reused for the end vertex.
        IList[] infos = new IList[3];
        /*StartVertex Processing*/
        processInicdentEdgesForVertex(StartVertex.Id, myStartBox, myStartAttachSide, myStartAttachSideSegment, myParentGraph, infos);
        myStartLeftIncidentEdges = infos[LEFT_EDGE];
        myStartCenterIncidentEdges = infos[CENTER_EDGE];
        myStartRightIncidentEdges = infos[RIGHT_EDGE];
        // Each group is sorted by its attach points. The cut, obstacle and guide helpers read
        // first and last elements as the smallest and largest attach points.
        myStartLeftIncidentEdges = sortAccordingToGuidePoints(myStartLeftIncidentEdges);
        myStartCenterIncidentEdges = sortAccordingToGuidePoints(myStartCenterIncidentEdges);
        myStartRightIncidentEdges = sortAccordingToGuidePoints(myStartRightIncidentEdges);

        /**null arrays */
        infos[LEFT_EDGE] =  null;
        // The slots are emptied before the end vertex pass. processInicdentEdgesForVertex only
        // creates a list for an empty slot and otherwise appends to it, so leftover start lists
        // would collect the end vertex's infos.
        infos[CENTER_EDGE] =  null;
        infos[RIGHT_EDGE] =  null;

        /*	EndVertex  Processing*/
        processInicdentEdgesForVertex(EndVertex.Id, myEndBox, myEndAttachSide, myEndAttachSideSegment, myParentGraph, infos);
        myEndLeftIncidentEdges = infos[LEFT_EDGE];
        myEndCenterIncidentEdges = infos[CENTER_EDGE];
        myEndRightIncidentEdges = infos[RIGHT_EDGE];
        myEndLeftIncidentEdges = sortAccordingToGuidePoints(myEndLeftIncidentEdges);
        myEndCenterIncidentEdges = sortAccordingToGuidePoints(myEndCenterIncidentEdges);
        myEndRightIncidentEdges = sortAccordingToGuidePoints(myEndRightIncidentEdges);
        /**null arrays */
        infos[LEFT_EDGE] =  null;
        infos[CENTER_EDGE] =  null;
        infos[RIGHT_EDGE] =  null;
    }

    /// <summary>
    /// Sorts edges by attach point. that is  edges are sorted
    /// acording to adjusting points(guide point)- and also adjacen edges.....
    /// </summary>
    private IList sortAccordingToGuidePoints(IList incidence)
    {
        // Sorts the infos by their AttachPoint values, ascending going by the true flag passed to
        // the sorter.
        int[] guidePoints = getGuidePoints(incidence);
        return LayoutAccess.UtilManager.Sorter.sort(incidence, guidePoints, true);
    }


    /// <summary>
    /// Processes incidens edges for vertex.
    /// </summary>
    private void processInicdentEdgesForVertex(GraphElementId vertexId, Rectangle vertexShape, sbyte attachSide, LineSegment attachSideSegment, Graph parent, IList[] result)
    {
        // This edge is removed from the incident list, so it never becomes its own neighbour.
        IList incidence = parent.getIncidentEdges(vertexId);
        incidence.Remove(myEdge);//extraction in case of reflexive edge attach???
        for (int offset = 0; offset < incidence.Count; offset++)
        {
            Edge incident = (Edge)incidence[offset];
            // A null info means the incident edge has no valid attach on this side, and the edge
            // is ignored.
            IncidentEdgeInfo info = IncidentEdgeInfo.createInfoIfAttachIsValid(incident, vertexId,
                  vertexShape, attachSide, attachSideSegment);
            if (info != null)
            {
                // GuideCase picks the left, center or right slot, and the list for that slot is
                // created on its first use.
                sbyte guideCaseCenterLeftOrRight = info.GuideCase;
                if (result[guideCaseCenterLeftOrRight] == null)
                    result[guideCaseCenterLeftOrRight] =  new ArrayList();
                result[guideCaseCenterLeftOrRight].Add(info);
            }
        }
    }
    /// <summary>
    /// Overlapping boxes: picks whichever pair of matching box edges lies closest together and
    /// joins them with a short segment. By default it is a vertical segment at the center of the x
    /// overlap between the two top edges. Example: start (0,0,100,50) and end (10,5,100,50) give
    /// top delta 5, bottom delta 5, left delta 10 and right delta 10. Only strictly smaller deltas
    /// replace the choice, so the body runs from y 0 to y 5.
    /// </summary>
    private void calculateDefalutBodyForOverlappingCase()
    {
        LineSegment xIntersection = BoxInfo.getBoxesXIntersectionTo(myStartBox, myEndBox, new LineSegment());
        LineSegment yIntersection = BoxInfo.getBoxesYIntersectionTo(myStartBox, myEndBox, new LineSegment());

        int min;
        int resultY1, resultY2;
        int resultX1 = (int)xIntersection.Center;
        int resultX2 = resultX1;
        resultY1 = myStartBox.Y;
        resultY2 = myEndBox.Y;
        min = Math.Abs(resultY1 - resultY2);
        int delta = Math.Abs((myStartBox.Y + myStartBox.Height) - (myEndBox.Y + myEndBox.Height));
        if (delta < min)
        {
            min = delta;
            resultY1 = (myStartBox.Y + myStartBox.Height);
            resultY2 = (myEndBox.Y + myEndBox.Height);
        }

        // A closer pair of left edges, or later of right edges, switches to a horizontal segment
        // at the center of the y overlap.
        delta = Math.Abs(myStartBox.X - myEndBox.X);
        if (delta < min)
        {
            min = delta;
            resultY2 = (int)yIntersection.Center;
            resultY1 = resultY2;
            resultX1 = myStartBox.X;
            resultX2 = myEndBox.X;
        }

        delta = Math.Abs((myStartBox.X + myStartBox.Width) - (myEndBox.X + myEndBox.Width));
        if (delta < min)
        {
            min = delta;
            resultY2 = (int)yIntersection.Center;
            resultY1 = resultY2;
            resultX1 = (myStartBox.X + myStartBox.Width);
            resultX2 = (myEndBox.X + myEndBox.Width);
        }

        Point p1 = new Point(resultX1, resultY1);
        Point p2 = new Point(resultX2, resultY2);
        fillBodySceleton(p1, p2);
    }
    /// <summary>
    /// The lists must be sorted ascending. Area below the last left edge's attach point and above
    /// the first right edge's attach point is cut away. The area segments are expected in ascending
    /// order, so the scan for the lower cut stops at the first partly trimmed segment.
    /// </summary>
    private void cutHorizontalStraightAttachArea(IList areaToCut, IList leftEdges, IList rightEdges)
    {
        // Left edges attach at or below the last left attach point, so segments wholly below it
        // are removed, and the first segment crossing it is raised to start there.
        if (!CollectionUtil.listIsEmpty(leftEdges))
        {
            int min = ((IncidentEdgeInfo)leftEdges[leftEdges.Count - 1]).AttachPoint;
            for (int offset = 0; offset < areaToCut.Count; offset++)
            {
                LineSegment segment = (LineSegment)areaToCut[offset];
                if (segment.Max < min)
                {
                    areaToCut.RemoveAt(offset--);
                }
                else if (segment.Min < min)
                {
                    segment.Min = min;
                    break;
                }
            }
        }
        // Mirror step for the right edges: segments wholly above the first right attach point are
        // removed, and those crossing it are capped at it.
        if (!CollectionUtil.listIsEmpty(rightEdges))
        {
            int max = ((IncidentEdgeInfo)rightEdges[0]).AttachPoint;
            for (int offset = 0; offset < areaToCut.Count; offset++)
            {
                LineSegment segment = (LineSegment)areaToCut[offset];
                if (segment.Min > max)
                {
                    areaToCut.RemoveAt(offset--);

                }
                else if (segment.Max > max)
                {
                    segment.Max = max;
                    continue;
                }
            }
        }
    }
    private void calculateDefalutBodyForIntersectingCase()
    {
        // The shared range is split at the attach points of center edges on each box, giving the
        // free pieces of the range on each side.
        ArrayList startAreaSegments = deletePointsFromSegment(myIntersection, getGuidePoints(myStartCenterIncidentEdges));
        ArrayList endAreaSegments = deletePointsFromSegment(myIntersection, getGuidePoints(myEndCenterIncidentEdges));
        // The left and right neighbours only narrow the pieces when the start attach side is
        // horizontal, which is the X_INTERSECT case.
        if (BoxInfo.sideIsHorizontal(myStartAttachSide))
        {
            cutHorizontalStraightAttachArea(startAreaSegments, myStartLeftIncidentEdges, myStartRightIncidentEdges);
            cutHorizontalStraightAttachArea(endAreaSegments, myEndLeftIncidentEdges, myEndRightIncidentEdges);
        }
        // Pieces free on both sides: the two piece lists are cut at every boundary of either list.
        ArrayList intersection = intersectLineSegments(startAreaSegments.GetEnumerator(), endAreaSegments.GetEnumerator());
        //concete line will be selected later, now we should classifev the situation

        int heightFactor = 17;
        // Minimum usable length is the smaller box size along the attach side divided by 17, never
        // below MIN_EDGE_STEP. Example: sizes 340 and 510 give 20 and 30, so 20; sizes 170 and 510
        // give 10, which rises to 15.
        int deltaEnd = BoxInfo.getPointCoordinate(myEndBox.Width, myEndBox.Height, BoxInfo.getSideConstantCoordinate(myEndAttachSide));
        int deltaStart = BoxInfo.getPointCoordinate(myStartBox.Width, myStartBox.Height, BoxInfo.getSideConstantCoordinate(myStartAttachSide));
        int minComceptableLength = Math.Max(MIN_EDGE_STEP, (int)Math.Min((double)deltaStart / heightFactor, (double)deltaEnd / heightFactor));

        if (intersection.Count != 0)
        {//there is appropriate intersection
            LineSegment segment = (LineSegment)intersection[0];
            double segmentLength = segment.Length;

            bool caseIsX = myCase == X_INTERSECT;
            // A single piece shorter than a third of the minimum, with integer division (20/3 is
            // 6), that spans neither box also triggers filtering. With more than one piece, every
            // piece below the minimum length is dropped.
            bool intersectionSuitsForEdgeisAttaching = intersection.Count <= 1 && (segmentLength <= (minComceptableLength / 3) && !segmentCoversBox(caseIsX, segment, myStartBox) && !segmentCoversBox(caseIsX, segment, myEndBox));
            if (intersection.Count > 1 || intersectionSuitsForEdgeisAttaching)
            {//segment is too small to consist
                filterSegments(intersection, minComceptableLength);
            }
        }
        int concreteGuide = 0;
        Point startPoint, endPoint;
        if (intersection.Count != 0)
        {
            // The body is placed at the center of the longest remaining piece, at the same
            // coordinate on both attach sides, so the segment is straight along the shared axis.
            concreteGuide = (int)getMaxLengthSegment(intersection).Center;

            startPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, concreteGuide);
            endPoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, concreteGuide);
            fillBodySceleton(startPoint, endPoint);
        }
        else
        {// no intersectin. algorithm should simulate the situation
            // With no free piece, the body is placed just outside the band taken by neighbours on
            // one side of the shared range. A side counts as unoccupied when the shared range
            // reaches that end of the start attach side.
            bool leftSideIsOccupied = true;
            bool rightSideIsOccupied = true;
            if (myIntersection.Min == myStartAttachSideSegment.Min)
            {
                leftSideIsOccupied = false;
            }
            if (myIntersection.Max == myStartAttachSideSegment.Max)
            {
                rightSideIsOccupied = false;
            }


            /*searching for suit guide points on borders of intersection */
            LineSegment startAvailableGuide = new LineSegment();
            // Each available guide range starts as the shared range, widened by any right edge
            // attach point below it or any left edge attach point above it. getMinAttachPoint and
            // getMaxAttachPoint return int extremes for empty lists, so those lists leave the
            // range unchanged.
            startAvailableGuide.setBounds(Math.Min(myIntersection.Min, (double)getMinAttachPoint(myStartRightIncidentEdges)), Math.Max(myIntersection.Max, (double)getMaxAttachPoint(myStartLeftIncidentEdges)));
            LineSegment endAvailableGuide = new LineSegment();
            endAvailableGuide.setBounds(Math.Min(myIntersection.Min, (double)getMinAttachPoint(myEndRightIncidentEdges)), Math.Max(myIntersection.Max, (double)getMaxAttachPoint(myEndLeftIncidentEdges)));

            // These flags record whether a neighbour widened each end of the start and end ranges.
            bool minSegmentUsedForStartAreaCreation = myIntersection.Min != startAvailableGuide.Min;
            bool maxSegmentUsedForStartAreaCreation = myIntersection.Max != startAvailableGuide.Max;
            bool minSegmentUsedForEndAreaCreation = myIntersection.Min != endAvailableGuide.Min;
            bool maxSegmentUsedForEndAreaCreation = myIntersection.Max != endAvailableGuide.Max;

            // The obstacles are the nearest blocking attach points beyond the shared range, and
            // they are folded into the ranges.
            int startObstacleOnForMinDirection = !leftSideIsOccupied ? (int)myStartAttachSideSegment.Min : getObstacleForIntersectingCase((int)myIntersection.Min, DIRECTION_TO_MIN, true);
            startAvailableGuide.Max = Math.Max(startObstacleOnForMinDirection, startAvailableGuide.Max);
            int startObstacleOnForMaxDirection = !rightSideIsOccupied ? (int)myStartAttachSideSegment.Max : getObstacleForIntersectingCase((int)myIntersection.Max, DIRECTION_TO_MAX, true);
            startAvailableGuide.Min = Math.Min(startObstacleOnForMaxDirection, startAvailableGuide.Min);

            int endObstackeOnForMinDirection = leftSideIsOccupied ? (int)myEndAttachSideSegment.Min : getObstacleForIntersectingCase((int)myIntersection.Min, DIRECTION_TO_MIN, false);
            endAvailableGuide.Max = Math.Max(endObstackeOnForMinDirection, endAvailableGuide.Max);
            int endObtackeOnForMaxDirection = rightSideIsOccupied ? (int)myEndAttachSideSegment.Max : getObstacleForIntersectingCase((int)myIntersection.Max, DIRECTION_TO_MAX, false);
            endAvailableGuide.Min = Math.Min(endObtackeOnForMaxDirection, endAvailableGuide.Min);

            // The distances between the range ends and the obstacles on each side score the min
            // and max directions; the smaller score is preferred below.
            int currentDifferenceForMinDirection = (int)(Math.Abs(endAvailableGuide.Min - endObstackeOnForMinDirection) + Math.Abs(startAvailableGuide.Min - startObstacleOnForMinDirection));
            int currentDifferenceMaxDirection = (int)(Math.Abs((endObtackeOnForMaxDirection) - endAvailableGuide.Max) + Math.Abs(startObstacleOnForMaxDirection - startAvailableGuide.Max));

            /*drop compatible guids to clear value */
            if (maxSegmentUsedForStartAreaCreation && minSegmentUsedForEndAreaCreation)
            {
                // The start range grew upward and the end range grew downward, so the start point
                // goes 15 above its range and the end point 15 below its range, each clamped by
                // its obstacle.
                startPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, (int)Math.Min(startAvailableGuide.Max + 15, startObstacleOnForMaxDirection));
                endPoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, (int)Math.Max(endAvailableGuide.Min - 15, endObstackeOnForMinDirection));
                myBodySceleton = new PlaneSegment(startPoint, endPoint);
            }
            else if (minSegmentUsedForStartAreaCreation && maxSegmentUsedForEndAreaCreation)
            {
                startPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, (int)Math.Max(startAvailableGuide.Min - 15, startObstacleOnForMinDirection));
                endPoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, (int)Math.Min(endAvailableGuide.Max + 15, endObtackeOnForMaxDirection));
                fillBodySceleton(startPoint, endPoint);
            }
            else
            {// neither first pair nor second segment pairs is preferable
                if ((minSegmentUsedForStartAreaCreation && !maxSegmentUsedForEndAreaCreation) || (!maxSegmentUsedForStartAreaCreation && minSegmentUsedForEndAreaCreation))
                {
                    // A direction whose widening appears on only one of the two boxes is excluded
                    // by giving it the largest score.
                    currentDifferenceForMinDirection = int.MaxValue; //because apparently they don't fit
                }
                if ((maxSegmentUsedForStartAreaCreation && !minSegmentUsedForEndAreaCreation) || (!minSegmentUsedForStartAreaCreation && maxSegmentUsedForEndAreaCreation))
                {
                    currentDifferenceMaxDirection = int.MaxValue; //because apparently they don't fit
                }

                // The comparison is strict, so equal scores, including both excluded, fall to the
                // max direction.
                if (currentDifferenceForMinDirection < currentDifferenceMaxDirection)
                { //lets get first pair segments
                    startPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, (int)Math.Max(startAvailableGuide.Min - 15, startObstacleOnForMinDirection));
                    endPoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, (int)Math.Max(endAvailableGuide.Min - 15, endObstackeOnForMinDirection));
                    fillBodySceleton(startPoint, endPoint);
                }
                else
                {//lets get second pair segments
                    startPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, (int)Math.Min(startAvailableGuide.Max + 15, startObstacleOnForMaxDirection));
                    endPoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, (int)Math.Min(endAvailableGuide.Max + 15, endObtackeOnForMaxDirection));
                    fillBodySceleton(startPoint, endPoint);
                }
            }
        }
    }

    /// <summary>
    /// Removes, in place, every segment shorter than the required length. The index steps back
    /// after each removal so the next element is not skipped.
    /// </summary>
    private void filterSegments(IList segments, int requiredLength)
    {
        for (int offset = 0; offset < segments.Count; offset++)
        {
            LineSegment segment = (LineSegment)segments[offset];
            if (segment.Length < requiredLength)
            {
                segments.RemoveAt(offset--);
            }
        }
    }
    /// <summary>
    /// Returns the longest non-null segment, comparing lengths truncated to int. On ties the first
    /// one wins because the comparison is strict; a null list or a list of only nulls gives null.
    /// </summary>
    public static LineSegment getMaxLengthSegment(IList segments)
    {
        if (segments == null)
        {
            return null;
        }
        LineSegment result = null;
        int maxLength = int.MinValue;
        foreach (LineSegment segment in segments)
        {
            if (segment != null)
            {
                int currentLength = (int)segment.Length;
                if (result == null || currentLength > maxLength)
                {
                    result = segment;
                    maxLength = currentLength;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Stores the two body points; attach turns them into the edge segment.
    /// </summary>
    private void fillBodySceleton(Point p1, Point p2)
    {
        myBodySceleton = new PlaneSegment();
        myBodySceleton.setBoundPoints(p1, p2);
    }
    /// <summary>
    /// Method checks whether there is incident edge info for intersecting case between
    /// guidePoint and edge on given direction.( that is to request for obstacle on given direction)
    /// </summary>
    /// <param name="alterGuide"> guide point of interim line on the end or start side </param>
    /// <param name="direction"> true indicates request on max direction, false -on min given </param>
    /// <returns> coordinate, for straight attach area, which is the first obstacle on given direction.
    /// </returns>
    private int getObstacleForIntersectingCase(int alterGuide, bool direction, bool caseIsStart)
    {
        // Only center edges that are not parallel copies of this edge count as obstacles. They are
        // split by guide point into those below and those above alterGuide, keeping their sorted
        // order.
        ArrayList allExceptBrothers = separateNonBrothers(caseIsStart ? myStartCenterIncidentEdges : myEndCenterIncidentEdges);
        LineSegment attachSideSegment = caseIsStart ? myStartAttachSideSegment : myEndAttachSideSegment;
        ArrayList lowerOnAlter = new ArrayList();
        ArrayList upperOnAlter = new ArrayList();
        separateNeighboursOnAlterGuide(allExceptBrothers, lowerOnAlter, upperOnAlter, alterGuide);


        // Toward min, the last lower neighbour is the nearest one; toward max, the first upper
        // neighbour is the nearest one.
        if (!direction && lowerOnAlter.Count != 0)
        {
            return ((IncidentEdgeInfo)lowerOnAlter[lowerOnAlter.Count - 1]).AttachPoint;
        }
        if (direction && upperOnAlter.Count != 0)
        {
            return ((IncidentEdgeInfo)upperOnAlter[0]).AttachPoint;
        }

        // With no center obstacle, the nearest left (or right) edge is used, and after that the
        // end of the attach side.
        if (!direction)
        {
            IList leftList = caseIsStart ? myStartLeftIncidentEdges : myEndLeftIncidentEdges;
            if (!CollectionUtil.listIsEmpty(leftList))
            {
                return ((IncidentEdgeInfo)leftList[leftList.Count - 1]).AttachPoint;
            }
            return (int)attachSideSegment.Min;
        }

        IList rightList = caseIsStart ? myStartRightIncidentEdges : myEndRightIncidentEdges;
        if (!CollectionUtil.listIsEmpty(rightList))
        {
            return ((IncidentEdgeInfo)rightList[0]).AttachPoint;
        }
        return (int)attachSideSegment.Max;
    }

    /// <summary>
    /// Collects the infos whose edges are not brothers of this edge; an empty or null input gives
    /// null, not an empty list.
    /// </summary>
    private ArrayList separateNonBrothers(IList edgeInfos)
    {
        ArrayList result = new ArrayList();
        if (CollectionUtil.listIsEmpty(edgeInfos))
        {
            return null;
        }
        for (int i = 0; i < edgeInfos.Count; i++)
        {
            IncidentEdgeInfo info = (IncidentEdgeInfo)edgeInfos[i];
            if (!edgesAreBrothers(myEdge, info.getEdge()))
            {
                result.Add(info);
            }
        }
        return result;
    }
    private ArrayList separateBrothers(IList edgeInfos)
    {
        ArrayList result = new ArrayList();
        if (CollectionUtil.listIsEmpty(edgeInfos))
        {
            return null;
        }
        for (int i = 0; i < edgeInfos.Count; i++)
        {
            IncidentEdgeInfo info = (IncidentEdgeInfo)edgeInfos[i];
            if (edgesAreBrothers(myEdge, info.getEdge()))
            {
                result.Add(info);
            }
        }
        return result;
    }

    /// <summary>
    /// Two edges are brothers when they join the same pair of vertices in either direction, so an
    /// edge is always a brother of itself.
    /// </summary>
    private bool edgesAreBrothers(Edge e1, Edge e2)
    {
        GraphElementId e1Start = e1.getStart().Id;
        GraphElementId e1End = e1.getEnd().Id;
        GraphElementId e2Start = e2.getStart().Id;
        GraphElementId e2End = e2.getEnd().Id;
        if (e1Start.Equals(e2Start) && e1End.Equals(e2End) || e1Start.Equals(e2End) && e1End.Equals(e2Start))
            return true;
        return false; //havent' found any brother relationships
    }

    /// <summary>
    /// An empty list gives int.MaxValue, so a Math.Min with it keeps the other value;
    /// getMaxAttachPoint below uses int.MinValue for the same purpose with Math.Max.
    /// </summary>
    private int getMinAttachPoint(IList incidenceInfos)
    {
        if (CollectionUtil.listIsEmpty(incidenceInfos))
        {
            return int.MaxValue;
        }
        else
        {
            return ((IncidentEdgeInfo)incidenceInfos[0]).AttachPoint;
        }
    }
    private int getMaxAttachPoint(IList incidenceInfos)
    {
        if (CollectionUtil.listIsEmpty(incidenceInfos))
        {
            return int.MinValue;
        }
        return ((IncidentEdgeInfo)incidenceInfos[incidenceInfos.Count - 1]).AttachPoint;
    }
    /// <summary>
    /// Diagonal case. If parallel edges between the same vertices are already attached on the side
    /// facing the other box, this edge is placed just beyond them; otherwise each end is put midway
    /// inside the gap between neighbours that the slope allows.
    /// </summary>
    private void calculateDefaultBodyForAnglingCase()
    {
        IList listForEmptyChecking = myCase == LEFT_ANGLE ? myStartLeftIncidentEdges : myStartRightIncidentEdges;
        ArrayList brothers = separateBrothers(listForEmptyChecking);
        if (!CollectionUtil.listIsEmpty(brothers))
        {
            /** if there are edges which are brothers of this edge, algorithm should operate differently, that is our change
            * on some how timed angling to get the same velocity as for other edgeses. Those brothers are to be set to maximal
            * and minimal possible values, due to the most remote borders of starting end ending sides */
            IList endList = myCase == RIGHT_ANGLE ? myEndLeftIncidentEdges : myEndRightIncidentEdges;
            // For the end box the opposite list is searched: right edges for LEFT_ANGLE, left
            // edges for RIGHT_ANGLE.
            ArrayList endBrothers = separateBrothers(endList);
            int[] startGuideArray = getGuidePoints(brothers);
            int[] endGuideArray = getGuidePoints(endBrothers);
            int startMin = startGuideArray[0];
            int startMax = startGuideArray[startGuideArray.Length - 1];
            // When the end box has no brothers, the center of its attach side serves as both the
            // lowest and the highest brother guide.
            int endMin = endGuideArray == null ? (int)myEndAttachSideSegment.Center : endGuideArray[0];
            int endMax = endGuideArray == null ? endMin : endGuideArray[endGuideArray.Length - 1];
            int startObstacleMin = getObstacleForAnglingCase(startMin, DIRECTION_TO_MIN, true);
            int startObstacleMax = getObstacleForAnglingCase(startMax, DIRECTION_TO_MAX, true);
            int endObstacleMin = getObstacleForAnglingCase(endMin, DIRECTION_TO_MIN, false);
            int endObstackMax = getObstacleForAnglingCase(endMax, DIRECTION_TO_MAX, false);

            // LEFT_ANGLE moves MIN_EDGE_STEP past the largest brother, capped by the max obstacle;
            // RIGHT_ANGLE moves the same step below the smallest brother, kept above the min
            // obstacle. Example: brothers at 40 and 60 with a max obstacle at 70 give min(70, 75)
            // = 70.
            int startAlter = myCase == LEFT_ANGLE ? Math.Min(startObstacleMax, startMax + MIN_EDGE_STEP) : Math.Max(startObstacleMin, startMin - MIN_EDGE_STEP);
            int endAlter = myCase == LEFT_ANGLE ? Math.Min(endObstackMax, endMax + MIN_EDGE_STEP) : Math.Max(endObstacleMin, endMin - MIN_EDGE_STEP);

            Point p1 = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, startAlter);
            Point p2 = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, endAlter);
            myBodySceleton = new PlaneSegment(p1, p2);
        }
        else
        {
            /* that means that we can find appropriate TG between guid points that will intersect sides segments.
            * So we will need to restore the most remote first and last guide points from where to draw way to
            * handicaped segments according to  edges around edge*/
            int sGuidePoint = getAttachPointForProtingAngledEdges(true);
            int eGuidePoint = getAttachPointForProtingAngledEdges(false);
            Point sPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, sGuidePoint);
            Point ePoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, eGuidePoint);
            // The slope is recomputed from the first guess. The guide points are then computed
            // again, because separateNeighboursOnTG splits neighbours by this slope.
            myTgSlopeRatio = getTG(sPoint, ePoint);
            sGuidePoint = getAttachPointForProtingAngledEdges(true);
            eGuidePoint = getAttachPointForProtingAngledEdges(false);

            Point startPoint = BoxInfo.getPointOnSide(myStartBox, myStartAttachSide, sGuidePoint);
            Point endPoint = BoxInfo.getPointOnSide(myEndBox, myEndAttachSide, eGuidePoint);
            fillBodySceleton(startPoint, endPoint);
        }
    }

    /// <summary>
    /// Returns the midpoint of a free gap on one attach side. For the side facing the other box,
    /// the gap runs from the side's Min, raised to the last lower-slope neighbour, up to the side's
    /// Center, lowered to the first center edge or first upper-slope neighbour. The other side
    /// mirrors this between Center and Max.
    /// </summary>
    private int getAttachPointForProtingAngledEdges(bool caseIsStart)
    {
        IList left = caseIsStart ? myStartLeftIncidentEdges : myEndLeftIncidentEdges;
        IList center = caseIsStart ? myStartCenterIncidentEdges : myEndCenterIncidentEdges;
        IList right = caseIsStart ? myStartRightIncidentEdges : myEndRightIncidentEdges;
        LineSegment attachSideSegment = caseIsStart ? myStartAttachSideSegment : myEndAttachSideSegment;
        double resultGuide1;
        double resultGuide2;
        // Start of LEFT_ANGLE and end of RIGHT_ANGLE both use the left list, the neighbours on the
        // side facing the other box.
        if (caseIsStart && myCase == LEFT_ANGLE || !caseIsStart && myCase == RIGHT_ANGLE)
        {
            IList infos = left;
            ArrayList lowerNeighbours = new ArrayList();
            ArrayList upperNeighbours = new ArrayList();
            separateNeighboursOnTG(infos, lowerNeighbours, upperNeighbours);
            /** left neighbour in  term of particula angle. But left and right neghbours
            * to be considered according to less or upper particula angles */
            resultGuide1 = attachSideSegment.Min;
            if (!CollectionUtil.listIsEmpty(lowerNeighbours))
            {
                resultGuide1 = Math.Max(resultGuide1, ((IncidentEdgeInfo)lowerNeighbours[lowerNeighbours.Count - 1]).AttachPoint);
            }
            resultGuide2 = attachSideSegment.Center;
            if (!CollectionUtil.listIsEmpty(center))
            {
                resultGuide2 = Math.Min(resultGuide2, ((IncidentEdgeInfo)center[0]).AttachPoint);
            }
            if (!CollectionUtil.listIsEmpty(upperNeighbours))
            {
                resultGuide2 = Math.Min(resultGuide2, ((IncidentEdgeInfo)upperNeighbours[0]).AttachPoint);
            }
        }
        else
        {
            IList infos = right;
            ArrayList lowerNeighbours = new ArrayList();
            ArrayList upperNeighbours = new ArrayList();
            separateNeighboursOnTG(infos, lowerNeighbours, upperNeighbours);
            /** left neighbour in  term of particula angle. But left and right neghbours
            * to be considered according to less or upper particula angles */
            resultGuide1 = attachSideSegment.Center;
            if (!CollectionUtil.listIsEmpty(center))
            {
                resultGuide1 = Math.Max(resultGuide1, ((IncidentEdgeInfo)center[center.Count - 1]).AttachPoint);
            }
            if (!CollectionUtil.listIsEmpty(upperNeighbours))
            {
                resultGuide1 = Math.Max(resultGuide1, ((IncidentEdgeInfo)upperNeighbours[upperNeighbours.Count - 1]).AttachPoint);
            }

            resultGuide2 = attachSideSegment.Max;
            if (!CollectionUtil.listIsEmpty(lowerNeighbours))
            {
                resultGuide2 = Math.Min(resultGuide2, ((IncidentEdgeInfo)lowerNeighbours[0]).AttachPoint);
            }
        }
        // Example: with Min 0 and Center 50, a lower neighbour at 20 and a first center edge at 40
        // give guides 20 and 40, and the result is (20+40)/2 = 30.
        return (int)((resultGuide1 + resultGuide2) / 2);
    }

    /// <param name="all"> all edges to be separated to lower and upper TandG incidentEdeInfoList</param>
    /// <param name="lowerNeighbours"> container for lower TG neighbours Max-first Min-last </param>
    /// <param name="upperNeighbours"> container for upper TG neighbours Max-first Min-last </param>
    private void separateNeighboursOnTG(IList all, IList lowerNeighbours, IList upperNeighbours)
    {
        // Splits infos by slope: those with TG below myTgSlopeRatio go to the lower list and the
        // rest to the upper list, keeping their input order. An empty input or a null output list
        // leaves both lists unchanged.
        if (CollectionUtil.listIsEmpty(all) || lowerNeighbours == null || upperNeighbours == null)
        {
            return;
        }
        for (int offset = 0; offset < all.Count; offset++)
        {
            IncidentEdgeInfo info = (IncidentEdgeInfo)all[offset];
            /** this separation have to be performed among non Brothers edges only but for brothers ancor   is set to MAX or MIN*/
            if (info.TG < myTgSlopeRatio)
            {
                lowerNeighbours.Add(info);
            }
            else
            {
                upperNeighbours.Add(info);
            }
        }
    }
    private void separateNeighboursOnAlterGuide(ArrayList all, ArrayList lowerNeighbours, ArrayList upperNeighbours, int guide)
    {
        // Same split as above but by GuidePoint against the given guide, with equal values going
        // to the upper list.
        if (CollectionUtil.listIsEmpty(all) || lowerNeighbours == null || upperNeighbours == null)
        {
            return;
        }
        for (int offset = 0; offset < all.Count; offset++)
        {
            IncidentEdgeInfo info = (IncidentEdgeInfo)all[offset];
            /** this separation have to be performed among non Brothers edges only but for brothers ancor   is set to MAX or MIN*/
            if (info.GuidePoint < guide)
            {
                lowerNeighbours.Add(info);
            }
            else
            {
                upperNeighbours.Add(info);
            }
        }
    }
    /// <summary>
    /// Returns X when the flag is true and Y otherwise.
    /// </summary>
    public virtual int getPointCoordinate(Point point, bool coordinate)
    {
        if (coordinate)
        {
            return point.X;
        }
        return point.Y;
    }

    private IncidentEdgeInfo getFirstAppropriate(IList first, IList second, IList third, int guidePoint, bool direction)
    {
        // Searches the three lists in order and returns the first match, so earlier lists take
        // priority over nearer attach points in later ones.
        IncidentEdgeInfo result = getFirstAppropriate(first, guidePoint, direction);
        if (result != null)
        {
            return result;
        }
        result = getFirstAppropriate(second, guidePoint, direction);
        if (result != null)
        {
            return result;
        }
        return getFirstAppropriate(third, guidePoint, direction);
    }
    private IncidentEdgeInfo getFirstAppropriate(IList incs, int guidePoint, bool direction)
    {
        // On an ascending list, the forward scan returns the smallest attach point above the
        // guide, and the backward scan returns the largest attach point below it.
        if (CollectionUtil.listIsEmpty(incs))
        {
            return null;
        }
        if (direction)
        {
            for (int offset = 0; offset < incs.Count; offset++)
            {
                IncidentEdgeInfo info = (IncidentEdgeInfo)incs[offset];
                if (info.AttachPoint > guidePoint)
                {
                    return info;
                }
            }
        }
        else
        {
            for (int offset = incs.Count - 1; offset > -1; offset--)
            {
                IncidentEdgeInfo info = (IncidentEdgeInfo)incs[offset];
                if (info.AttachPoint < guidePoint)
                {
                    return info;
                }
            }
        }
        return null;
    }
    /// <param name="caseIsStart"> side is start/end</param>
    public virtual int getObstacleForAnglingCase(int guidePoint, bool direction, bool caseIsStart)
    {
        // The local names are swapped: lefts holds the right lists and rights the left lists.
        // Searching toward max therefore checks the left edges first, then center, then right.
        IList lefts = caseIsStart ? myStartRightIncidentEdges : myEndRightIncidentEdges;
        IList centers = caseIsStart ? myStartCenterIncidentEdges : myEndCenterIncidentEdges;
        IList rights = caseIsStart ? myStartLeftIncidentEdges : myEndLeftIncidentEdges;
        LineSegment attachSideSegment = caseIsStart ? myStartAttachSideSegment : myEndAttachSideSegment;
        IncidentEdgeInfo result;
        double centerGuide = attachSideSegment.Center;
        if (direction)
        {
            result = getFirstAppropriate(rights, centers, lefts, guidePoint, direction);
            if (result == null)
            {
                // With no obstacle, the result is the far end of the side when the guide is
                // already past the center, otherwise the center. Example: Max 100, Center 50 and
                // guide 70 give 100; guide 30 gives 50.
                return (int)(guidePoint > centerGuide ? attachSideSegment.Max : attachSideSegment.Center);
            }
            // A found obstacle is capped at the side center, and the min direction below is
            // floored at it.
            return Math.Min(result.AttachPoint, (int)attachSideSegment.Center);
        }
        result = getFirstAppropriate(lefts, centers, rights, guidePoint, direction);
        if (result == null)
        {
            return (int)(guidePoint < centerGuide ? attachSideSegment.Min : attachSideSegment.Center);
        }
        return Math.Max(result.AttachPoint, (int)attachSideSegment.Center);
    }
    /// <summary>
    /// Copies the attach points in list order; an empty list gives null.
    /// </summary>
    private int[] getGuidePoints(IList incEdgesInfos)
    {
        if (CollectionUtil.listIsEmpty(incEdgesInfos))
        {
            return null;
        }
        int[] guidePoints = new int[incEdgesInfos.Count];
        for (int i = 0; i < incEdgesInfos.Count; i++)
        {
            IncidentEdgeInfo element = (IncidentEdgeInfo)incEdgesInfos[i];
            guidePoints[i] = element.AttachPoint;
        }
        return guidePoints;
    }
    /// <summary>
    /// Deletes points from segment and returns result as ArrayList containing LineSegment objects.
    /// </summary>
    private ArrayList deletePointsFromSegment(LineSegment mainSegment, int[] removedPoints)
    {//there are no point in searching for symmetrix difference, because sets of removing points relate to
        //neighbours and to brothers.
        ArrayList resultSegments = new ArrayList();
        // Splits the main segment at each contained point, and the pieces share their end points.
        // The points must be ascending for the pieces to be in order. With no points, a copy of
        // the whole segment is returned.
        if (removedPoints == null || removedPoints.Length == 0)
        {
            LineSegment resultSegment = new LineSegment();
            resultSegment.setBounds(mainSegment.Min, mainSegment.Max);
            resultSegments.Add(resultSegment);
            return resultSegments;
        }
        // Example: main [0,100] with points 30 and 60 yields [0,30], [30,60] and [60,100],
        // assuming the containment test accepts both points.
        double currentMin = mainSegment.Min;
        for (int i = 0; i < removedPoints.Length; i++)
        {
            int currentValue = removedPoints[i];
            if (mainSegment.segmentContainsPoint(currentValue))
            {
                LineSegment add = new LineSegment();
                add.setBounds(currentMin, currentValue);
                resultSegments.Add(add);
                currentMin = currentValue + 0;//for straight angles +0; )
            }
        }
        // The last piece runs from the last cut to the end, and it is added even when it has zero
        // length.
        if (currentMin <= mainSegment.Max)
        {
            LineSegment add = new LineSegment();
            add.setBounds(currentMin, mainSegment.Max);
            resultSegments.Add(add);
        }
        return resultSegments;
    }

    /// <summary>
    /// intersects linesegments
    /// </summary>
    private ArrayList intersectLineSegments(IEnumerator first, IEnumerator second)
    {
        // Walks both ascending piece lists together and emits a piece ending at every boundary of
        // either list. Example: [0,30],[30,100] with [0,50],[50,100] gives [0,30], then [30,50],
        // then [50,100].
        ArrayList resultSegments = new ArrayList();
        bool firstIsIterable = first.MoveNext();    // LineSegment object
        bool secondIsIterable = second.MoveNext();  // LineSegment object
        if (!firstIsIterable || !secondIsIterable)
        {
            return resultSegments;
        }

        /* initialization  */
        LineSegment firstSegment = (LineSegment)first.Current; // current line segment of first path
        LineSegment secondSegment = (LineSegment)second.Current;// current line segment of second path
        double currentMin = Math.Max(firstSegment.Min, secondSegment.Min);

        while (firstSegment != null && secondSegment != null)
        {
            // Matching pieces are copied whole, and both lists advance together.
            if (firstSegment.Equals(secondSegment))
            {
                LineSegment add = new LineSegment();
                add.setBounds(firstSegment.Min, firstSegment.Max);
                resultSegments.Add(add);

                firstSegment = first.MoveNext() ? (LineSegment)first.Current : null;
                secondSegment = second.MoveNext() ? (LineSegment)second.Current : null;
                if (firstSegment != null && secondSegment != null)
                {
                    currentMin = Math.Min(firstSegment.Min, secondSegment.Min);
                }
                continue;
            }//otherwise

            double firstSegmentMax = firstSegment.Max;
            double secondSegmentMax = secondSegment.Max;

            // The list whose current piece ends first contributes a piece from currentMin to that
            // end and then advances; ties go to the second list. A piece of zero length is not
            // emitted.
            if (firstSegmentMax < secondSegmentMax) // going to add segment (currentMin, first.max)
            {
                if (currentMin != firstSegmentMax)
                {
                    LineSegment add = new LineSegment();
                    add.setBounds(currentMin, firstSegmentMax);
                    resultSegments.Add(add);
                    currentMin = firstSegmentMax;
                }
                if (first.MoveNext())
                {
                    firstSegment = (LineSegment)first.Current;
                }
                else
                {
                    firstSegment = null;
                }
            }
            else // going to add segment (currentMin, second.max)
            {
                if (currentMin != secondSegmentMax)
                {
                    LineSegment add = new LineSegment();
                    add.setBounds(currentMin, secondSegmentMax);
                    resultSegments.Add(add);
                    currentMin = secondSegmentMax;
                }
                secondSegment = second.MoveNext() ? (LineSegment)second.Current : null;
            }
        }
        return resultSegments;
    }

    private void clear()
    {
        // Puts every per-call field back to its empty or marker value. myTgSlopeRatio goes to
        // negative infinity until init or the angling case sets it again.
        myEdge = null;
        myParentGraph = null;
        myBodySceleton = null;
        myStartBox = Rectangle.Empty;
        myEndBox = Rectangle.Empty;
        myStartAttachSideSegment = null;
        myEndAttachSideSegment = null;
        myStartAttachSide = BoxInfo.COMMON_WRONG;
        myEndAttachSide = BoxInfo.COMMON_WRONG;
        myEdgeIsReverced = false;
        myCase = 7;
        myIntersection = null;
        myTgSlopeRatio = double.NegativeInfinity;
    }

    public static string getCaseName(sbyte aCase)
    {
        // Text name for a case code. OVERLAP has no entry and falls through to "unknown".
        if (aCase == Y_INTERSECT)
        {
            return "y_intersectig";
        }
        if (aCase == X_INTERSECT)
        {
            return "x_intersectig";
        }
        if (aCase == LEFT_ANGLE)
        {
            return "left angling";
        }
        if (aCase == RIGHT_ANGLE)
        {
            return "right angling";
        }
        return "unknown";
    }
    internal static string getEdgeCaseName(sbyte edgeCase)
    {
        // Text name for a left, center or right group index.
        if (edgeCase == LEFT_EDGE)
        {
            return "left";
        }
        if (edgeCase == CENTER_EDGE)
        {
            return "center";
        }
        if (edgeCase == RIGHT_EDGE)
        {
            return "right";
        }
        return "unknown edge case";
    }
}
}
