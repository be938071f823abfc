/*
 * Routes an edge as an axis-parallel polyline between two boxes: a vertex's bounds, or a zero-size
 * box at the point of an edge the edge ends on. doInitActions builds the boxes, the guides and the
 * points where other edges cross the boxes. It then moves all of these into one frame where the
 * start lies left of the end and has the smaller top Y, using an optional quarter turn about a
 * shared pivot, a start/end swap and a reflection. prepareAttach picks free coordinates in that
 * frame for a straight body or a one-bend body, then undoes the reflection and the turn. attach()
 * snaps the end points onto the shapes and writes the segments, while boxes that overlap on both
 * axes go to the linear base attacher.
 */
using System;
using System.Collections;
using System.Drawing;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
    /// <summary>
    /// Extends the linear attacher and falls back to it for overlapping boxes. All per-edge data
    /// lives in instance fields that doInitActions and prepareAttach fill and clear() resets, so
    /// one instance handles one edge at a time through attach(Edge).
    /// </summary>
    public class CompoundOrthogonalEdgeAttacher : CompoundLinearEdgeAttacher
    {
        private const int MIN_DISTANCE = 9;

        /// <summary>
        /// Key of the vertex bool constraint that moves the guide from the box centre to the middle
        /// of the box's left or right side.
        /// </summary>
        private const int INT_SIDES_CONSTRAINT = 64;

        /// <summary>
        /// Side codes handed to BoxInfo. In the normalized frame the body leaves the start through
        /// SIDE_RIGHT and enters the end through SIDE_LEFT (straight body) or SIDE_UP (one bend).
        /// </summary>
        private const sbyte SIDE_UP = 12;
        private const sbyte SIDE_RIGHT = 14;
        private const sbyte SIDE_LEFT = 18;

        /// <summary>
        /// Points where other edges' core segments cross the start box boundary. reverse() swaps
        /// this with the end list, and turn() and mirror() move it along with the boxes.
        /// </summary>
        private IList myStartIncidences = null;
        /// <summary>
        /// Swapped with myEndIsCircular by reverse() and reset by clear().
        /// </summary>
        private bool myStartIsCircular = false;

        private bool myEndIsCircular = false;

        /// <summary>
        /// True in the sider case when the box overlap is at most a third of the start box height;
        /// computed and logged here.
        /// </summary>
        private bool myPreferNonIntersectedArea = false;
        /// <summary>
        /// Pivot for turn() and the reflection line for mirror(): the smaller X and the smaller Y
        /// of the two boxes, taken before any turn.
        /// </summary>
        private System.Drawing.Point myTurnPoint = System.Drawing.Point.Empty;
        /// <summary>
        /// 2x2 matrices stored as {a, b, c, d} and applied about myTurnPoint as newX = x*a + y*c,
        /// newY = x*b + y*d. prepareAttach applies myReverseRotor to undo myRotor.
        /// </summary>
        private int[] myRotor = null;
        private int[] myReverseRotor = null;
        /// <summary>
        /// Records whether mirror(true) reflected the data, so prepareAttach knows to reflect the
        /// finished points back.
        /// </summary>
        private bool myHasBeenMirrored = false;
        /// <summary>
        /// Set when start and end were swapped to put the start on the left. StartShape, EndShape
        /// and the segment order in attach() read it, because the swap is never undone.
        /// </summary>
        private bool myReverseMark = false;
        /// <summary>
        /// Overlap of the boxes' Y ranges in the normalized frame. It is null in the angle case,
        /// which forces the one-bend body.
        /// </summary>
        private LineSegment myIntersection = null;
        /// <summary>
        /// Set when both projections overlap, so attach(Edge) hands the edge to the base linear
        /// attacher.
        /// </summary>
        private bool myOverlapRetreat = false;
        /// <summary>
        /// Body points ordered from the normalized start to the normalized end. prepareAttach
        /// builds them and attach() turns them into segments.
        /// </summary>
        private IList myPoints = null;

        /// <summary>
        /// Rotor layouts for identify() and the sider case. PI_4Rotation maps a pivot-relative (x,
        /// y) to (-y, x), so X ranges become Y ranges, and the inverse maps back. Example with
        /// pivot (10, 20): (30, 25) becomes (5, 40) and then returns to (30, 25).
        /// </summary>
        private static readonly int[] Identity = new int[] {1, 0, 0, 1};
        private static readonly int[] PI_4Rotation = new int[] {0, 1, - 1, 0};
        private static readonly int[] PI_4Rotation_Invertse = new int[] {0, - 1, 1, 0};
        /// <summary>
        /// Area of the vertex at the normalized start: the real start normally, or the real end
        /// when myReverseMark is set. Null when that end is an edge, which makes attach(ref ...)
        /// leave the point as it is.
        /// </summary>
        private Shape StartShape
        {
            get
            {
                if (!myReverseMark)
                {

                    if (!myEdge.startIsVertex())
                        return null;
                    else
                        return ((Vertex) myEdge.getStart()).getDescriptor().Area;
                }
                else
                {
                    if (!myEdge.endIsVertex())
                        return null;
                    else
                        return ((Vertex) myEdge.getEnd()).getDescriptor().Area;
                }
            }
        }

        /// <summary>
        /// Counterpart of StartShape for the normalized end, flipped by myReverseMark in the same
        /// way.
        /// </summary>
        private Shape EndShape
        {
            get
            {
                if (!myReverseMark)
                {

                    if (!myEdge.endIsVertex())
                        return null;
                    else
                        return ((Vertex) myEdge.getEnd()).getDescriptor().Area;
                }
                else
                {
                    if (!myEdge.startIsVertex())
                        return null;
                    else
                        return ((Vertex) myEdge.getStart()).getDescriptor().Area;
                }
            }

        }

        /// <summary>
        /// Shared instance, created on first access. Its fields hold one edge's data only while
        /// attach(Edge) runs.
        /// </summary>
        internal static CompoundOrthogonalEdgeAttacher OrthInstance
        {
            get
            {

                if (ourOrthInstance == null)
                    ourOrthInstance = new CompoundOrthogonalEdgeAttacher();
                return ourOrthInstance;
            }
        }
        protected internal CompoundOrthogonalEdgeAttacher()
        {
        }
        

        /// <summary>
        /// Runs init, point planning and body writing in that order. The finally block flushes the
        /// log and calls clear(), so the shared instance carries no state into the next edge. Other
        /// init failures end here without this class writing a body.
        /// </summary>
        public override void attach(Edge edge)
        {
            myLog = LoggingCenter.createBuffer(LoggingCenter.EdgeBodyCalculationLogger, 0);
            
            LoggingCenter.appendToBuffer("\n--------attach------------------------", myLog);

            LoggingCenter.appendToBuffer("-->[in]\tedge = ", edge, myLog);
            LoggingCenter.appendToBuffer("[..] edge.start = ", edge.getStart(), myLog);
            LoggingCenter.appendToBuffer("[..] edge.end = ", edge.getEnd(), myLog);

            if (commonInit(edge))
            {
                if (doInitActions())
                {
                    try
                    {
                        prepareAttach();
                        attach();
                        LoggingCenter.appendToBuffer("<--[out]\tedge.body = ", edge.Body, myLog);
                    }
                    finally
                    {
                        LoggingCenter.EdgeBodyCalculationLogger.log(0, LoggingCenter.clearBuffer(myLog));
                        clear();
                    }
                }
                else
                {
                    // Only the both-axes overlap is delegated. clear() first drops the partial
                    // state doInitActions left behind.
                    if (myOverlapRetreat)
                    {
                        LoggingCenter.appendToBuffer("-> The case has been recognized as 'overlapping'.\nCalculaion is delegeted to linear attacher", myLog);

                        clear();
                        base.attach(edge);
                    }


                }
            }
            else
                LoggingCenter.appendToBuffer("-> in data are not valid. exit.", myLog);
        }

        /// <summary>
        /// Fills the boxes and guides and returns false when an edge end's target edge has no body.
        /// It also returns false when the boxes overlap on both axes. Otherwise it collects
        /// crossing points, normalizes the frame and returns true, the only case in which
        /// prepareAttach runs.
        /// </summary>
        protected internal override bool doInitActions()
        {
            LoggingCenter.appendToBuffer("-->>---- do Init Actions---------\n", myLog);

            Graph parentGraph = myEdge.ParentGraph;

            myStartApproximation = System.Drawing.Rectangle.Empty;
            myEndApproximation = System.Drawing.Rectangle.Empty;

            // Hold the INT_SIDES_CONSTRAINT value of each vertex end; they stay false for edge
            // ends.
            bool hasIntFactor = false, hasEndIntFactor = false;
            if (myEdge.startIsVertex())
            {
                Vertex vertex = (Vertex) myEdge.getStart();
                hasIntFactor = vertex.getDescriptor().Constraints.getBoolConstraint(INT_SIDES_CONSTRAINT);
                myStartApproximation = getApproximation(vertex);
 
            }
            else
            {
                // An edge end becomes a zero-size box at the point of that edge closest to the
                // other guide. myEndGuide here still holds its value on entry, because the end
                // guide is recomputed only further down.
                Edge edge = (Edge) myEdge.getStart();
                if (edge.Body.Empty)
                    return false;

                System.Drawing.Point closestPointOnEdge = EdgeRepresentationAuxiliaryUtils.getClosestPointOnEdge(edge, myEndGuide);
                myStartApproximation = new System.Drawing.Rectangle(closestPointOnEdge.X, closestPointOnEdge.Y, 0, 0);
                myStartGuide = closestPointOnEdge;
            }

            if (myEdge.endIsVertex())
            {
                Vertex v = (Vertex) myEdge.getEnd();
                hasEndIntFactor = v.getDescriptor().Constraints.getBoolConstraint(INT_SIDES_CONSTRAINT);
                myEndApproximation = getApproximation(v);
            }
            else
            {
                Edge edge = (Edge) myEdge.getEnd();
                if (edge.Body.Empty)
                    return false;

                // Uses myStartGuide, which was set just above for an edge start. For a vertex
                // start it still holds its value on entry, since it is recomputed below.
                System.Drawing.Point closestPointOnEdge =
                    EdgeRepresentationAuxiliaryUtils.getClosestPointOnEdge(edge, myStartGuide);
                myEndApproximation = new System.Drawing.Rectangle(closestPointOnEdge.X, closestPointOnEdge.Y, 0, 0);
                myEndGuide = closestPointOnEdge;
            }

            bool hasAttachSide = false, hasEndAttachSide = false;
            if (hasIntFactor || hasEndIntFactor)
            {
                PerpendicularLineDetails.DetermineAttachSide(myStartApproximation, myEndApproximation, out hasAttachSide, out hasEndAttachSide);
            }
            if (myEdge.startIsVertex() )
            {
                // With the constraint, the guide is the middle of the right side when
                // hasAttachSide is true, otherwise the middle of the left side. For a box (0, 0,
                // 40, 20) that gives (40, 10) or (0, 10); without the constraint the guide is the
                // centre, (20, 10).
                if (hasIntFactor)
                {
                    myStartGuide = hasAttachSide
                                       ? new System.Drawing.Point(myStartApproximation.Right,
                                                   myStartApproximation.Y + myStartApproximation.Height / 2)
                                       : new System.Drawing.Point(myStartApproximation.Left,
                                                   myStartApproximation.Y + myStartApproximation.Height / 2);
                }
                else
                {
                    myStartGuide = new System.Drawing.Point(myStartApproximation.X + myStartApproximation.Width / 2,
                                               myStartApproximation.Y + myStartApproximation.Height / 2);
                }

            }

            if (myEdge.endIsVertex())
            {
                if (hasEndIntFactor)
                {
                    myEndGuide = hasEndAttachSide ? new System.Drawing.Point(myEndApproximation.Right, myEndApproximation.Y + myEndApproximation.Height / 2)
                                        : new System.Drawing.Point(myEndApproximation.Left, myEndApproximation.Y + myEndApproximation.Height / 2);
                }
                else
                {
                    myEndGuide = new System.Drawing.Point(myEndApproximation.X + myEndApproximation.Width / 2,
                                             myEndApproximation.Y + myEndApproximation.Height / 2);
                }
            }

            LoggingCenter.appendToBuffer(".. start approximation = ", myStartApproximation, myLog);
            LoggingCenter.appendToBuffer(".. end approximation = ", myEndApproximation, myLog);
        
            LoggingCenter.appendToBuffer(".. start guide = ", myStartGuide, myLog);
            LoggingCenter.appendToBuffer(".. end guide = ", myEndGuide, myLog);

            // Each call yields the overlap of the boxes' X or Y ranges, or null when the boxes are
            // disjoint on that axis.
            LineSegment xIntersection = BoxInfo.getBoxesXIntersectionTo(myStartApproximation,
                myEndApproximation, new LineSegment());

            LineSegment yIntersection = BoxInfo.getBoxesYIntersectionTo(myStartApproximation,
                myEndApproximation, new LineSegment());

            if (xIntersection!=null && yIntersection != null)
            {   // write the possibility of supporting graph element overlap
                myOverlapRetreat = true;
                return false;
            }
           
            // Crossings are collected in the original frame, before any turn or reflection, so
            // they go through the same transforms as the boxes.
            if (myEdge.startIsVertex())
                myStartIncidences = collectIncidences(parentGraph, myEdge.getStart(), myStartApproximation);
            if (myEdge.endIsVertex())
                myEndIncidences = collectIncidences(parentGraph, myEdge.getEnd(), myEndApproximation);

            logListIf(".. start incidences : \n", myStartIncidences, ObjectPrinter.NewLinePrinter.Printer);
            logListIf(".. end incidences : \n", myEndIncidences, ObjectPrinter.NewLinePrinter.Printer);

            // Example: boxes at (50, 10) and (20, 40) give the pivot (20, 10).
            myTurnPoint = new System.Drawing.Point(Math.Min(myStartApproximation.X, myEndApproximation.X), Math.Min(myStartApproximation.Y, myEndApproximation.Y));

            LoggingCenter.appendToBuffer(".. turnPoint = ", myTurnPoint, myLog);

            // Angle case: the boxes share no X or Y range, so the body needs one bend. No turn is
            // needed. The swap puts the start guide left of the end guide, and the reflection
            // gives the start box the smaller top Y.
            if (xIntersection == null && yIntersection == null)
            {
                LoggingCenter.appendToBuffer(".. --> angle case", myLog);

                myReverseMark = myStartGuide.X > myEndGuide.X;
                LoggingCenter.appendToBuffer(".. reverseMark = " + myReverseMark, myLog);

                LoggingCenter.appendToBuffer(".. --> no rotation ", myLog);
                identify();

                reverse();

                myHasBeenMirrored = mirror(true);
                LoggingCenter.appendToBuffer(".. --> mirrored : " + myHasBeenMirrored, myLog);

                myIntersection = null;
            }
            else
            {
                // Sider case: the boxes share exactly one range. If it is the X range, the boxes
                // sit one over the other, and the quarter turn places them side by side so the
                // shared range becomes a Y range. If it is the Y range, the boxes are already side
                // by side.
                LoggingCenter.appendToBuffer(".. --> sider case", myLog);
                
                var usedIntersection = yIntersection;
                if (xIntersection != null)
                {
                    LoggingCenter.appendToBuffer(".. --> (pi / 4) rotation ", myLog);

                    myRotor = PI_4Rotation;
                    myReverseRotor = PI_4Rotation_Invertse;

                    usedIntersection = xIntersection;
                }
                else
                {
                    LoggingCenter.appendToBuffer(".. --> no rotation ", myLog);

                    identify();
                }


                // The turn comes before the swap and the reflection; with the identity rotor it
                // changes nothing.
                turn(myRotor);

                // The swap is decided after the turn, from the box positions, so that the start
                // box ends up left of the end box.
                myReverseMark = myStartApproximation.X > myEndApproximation.X;
                LoggingCenter.appendToBuffer(".. reverseMark = " + myReverseMark, myLog);

                reverse();
                
                myHasBeenMirrored = mirror(true);
                LoggingCenter.appendToBuffer(".. --> mirrored : " + myHasBeenMirrored, myLog);
                
                // Recomputes the Y overlap in the final frame, reusing the LineSegment object.
                // After the turn, swap and reflection, this range bounds where a straight
                // horizontal body may run.
                myIntersection = BoxInfo.getBoxesYIntersectionTo(myStartApproximation,
                    myEndApproximation, usedIntersection);

                LoggingCenter.appendToBuffer(".. intersection = ", myIntersection, myLog);

                // Example: an overlap of 10 with a start height of 30 gives 10 <= 10, so the flag
                // is true.
                myPreferNonIntersectedArea = myIntersection.Length <= myStartApproximation.Height / 3;

                LoggingCenter.appendToBuffer(".. preferNonIntersectedArea = " + myPreferNonIntersectedArea, myLog);
            }

            logSituation("turned and reversed ");
            return true;
        }

        /// <summary>
        /// Compound vertices use the bounds of their area shape; other vertices use the vertex
        /// bounds.
        /// </summary>
        private Rectangle getApproximation(Vertex vertex)
        {
            return vertex.getDescriptor().Compound
                       ? vertex.getDescriptor().Area.getBounds()
                       : vertex.getBoundsTo(Rectangle.Empty);
        }

        private void logSituation(string pre)
        {
            LoggingCenter.appendToBuffer(pre, "\nstart : ",
                myLog);
            LoggingCenter.appendToBuffer("approximatopn = ", myStartApproximation,
                myLog);
            LoggingCenter.appendToBuffer("guide = ", myStartGuide,
                myLog);

            logListIf("incidences: \n", myStartIncidences, ObjectPrinter.NewLinePrinter.Printer);

            LoggingCenter.appendToBuffer("end : ",
                myLog);
            LoggingCenter.appendToBuffer("approximatopn = ", myEndApproximation,
                myLog);
            LoggingCenter.appendToBuffer("guide = ", myEndGuide,
                myLog);

            logListIf("incidences: \n", myEndIncidences, ObjectPrinter.NewLinePrinter.Printer);

            LoggingCenter.appendToBuffer("myIntersection = ", myIntersection,
                myLog);
        }

        /// <summary>
        /// Returns early when there is no log buffer, so the list is never printed into a string.
        /// </summary>
        private void logListIf(string pre, IList listToBeLogged, ObjectPrinter printer)
        {
            if (myLog == null)
                return;
            LoggingCenter.appendToBuffer(pre, CollectionUtil.printList(listToBeLogged,
                printer), myLog);
        }



        private void identify()
        {
            myRotor = Identity;
            myReverseRotor = Identity;
        }

        /// <summary>
        /// Collects the points where the core segments of each other edge of the element cross the
        /// edge of the box. A single incident edge gives a read-only empty list. mirror() and
        /// turn() never write to that list, because it has no items.
        /// </summary>
        private IList collectIncidences(Graph parentGraph, GraphElement element, System.Drawing.Rectangle bounds)
        {
            IList incidentEdges = parentGraph.getIncidentEdges(element.Id);
            if (incidentEdges.Count == 1)
                return ArrayList.ReadOnly(new ArrayList());

            IList intersections = new ArrayList();
            for (int i = 0; i < incidentEdges.Count; i++)
            {
                Edge edge = (Edge)incidentEdges[i];
                if (edge.Id.Equals(myEdge.Id)) // skip own edge
                    continue;
                System.Collections.IEnumerator iterator = edge.Body.coreSegments().GetEnumerator();
                while (iterator.MoveNext())
                {
                    EdgeSegmentLine orthSeg = (EdgeSegmentLine)iterator.Current;
                    System.Drawing.Point ip = getIntersectionWithBox(bounds, orthSeg);
                    if (!ip.IsEmpty)
                        intersections.Add(ip);
                }
            }
            return intersections;
        }

        /// <summary>
        /// Returns where an axis-parallel segment crosses the box edge lying across it. A vertical
        /// segment whose X is within the box's X range is tested against the top edge first, then
        /// the bottom; a horizontal segment is tested against the left edge, then the right.
        /// Example: box (0, 0, 100, 50) and a vertical segment at x 30 from y -20 to 10 give (30,
        /// 0).
        /// </summary>
        private System.Drawing.Point getIntersectionWithBox(System.Drawing.Rectangle box, EdgeSegmentLine orthSeg)
        {
            if ((orthSeg == null) || !orthSeg.Valid)
                return System.Drawing.Point.Empty;

            if (orthSeg.Vertical)
            {
                if (LineSegment.segmentContainsPoint(box.X, box.X + box.Width, orthSeg.OutPoint.X))
                {
                    if (LineSegment.segmentContainsPoint(
                            orthSeg.OutPoint.Y, orthSeg.InPoint.Y, box.Y))
                    {
                        System.Drawing.Point p = orthSeg.OutPoint;
                        return new System.Drawing.Point(p.X, box.Y);
                    }
                    else
                    {
                        if (LineSegment.segmentContainsPoint(
                            orthSeg.OutPoint.Y, orthSeg.InPoint.Y, (box.Y + box.Height)))
                        {
                            System.Drawing.Point p = orthSeg.OutPoint;
                            return new System.Drawing.Point(p.X, box.Y + box.Height);
                        }
                    }
                }
            }
            else if (orthSeg.Horizontal)
            {
                if (LineSegment.segmentContainsPoint(box.Y, box.Y + box.Height, orthSeg.OutPoint.Y))
                {
                    if (LineSegment.segmentContainsPoint(
                            orthSeg.OutPoint.X, orthSeg.InPoint.X, box.X))
                        return new System.Drawing.Point(box.X, orthSeg.OutPoint.Y);
                    else
                    {
                        if (LineSegment.segmentContainsPoint(
                            orthSeg.OutPoint.X, orthSeg.InPoint.X, box.X + box.Width))
                            return new System.Drawing.Point(box.X + box.Width, orthSeg.OutPoint.Y);
                    }
                }
            }

            return System.Drawing.Point.Empty;
        }

        /// <summary>
        /// Plans the body in the normalized frame. It first tries a straight horizontal line from
        /// the start's right side to the end's left side, at a coordinate free on both sides within
        /// the overlap. Otherwise the body leaves the start's right side, runs across and drops
        /// onto the end's top side. The finally block undoes the reflection before the turn, the
        /// reverse of the order in doInitActions; the swap stays in place.
        /// </summary>
        private void prepareAttach()
        {
            LoggingCenter.appendToBuffer("\n-->>----- prepare attach data ---------",
                myLog);

            myPoints = new ArrayList();
            try
            {
                // Sorted coordinates along the start's right side: each crossing on that side plus
                // the side's two ends. separateStartRightAttaches then moves values inside the
                // overlap to startXsIn and values past its far end to startXsLower. Only the
                // values before the overlap stay in startXs.
                IList startXs = separateIncidnces(myStartIncidences, myStartApproximation, SIDE_RIGHT);
                IList startXsIn = new ArrayList();
                IList startXsLower = new ArrayList();

                separateStartRightAttaches(startXs, startXsIn, startXsLower);
                logListIf(".. upper start right attaches : \n", startXs, ObjectPrinter.NewLinePrinter.Printer);
                logListIf(".. in    start right attaches : \n", startXsIn, ObjectPrinter.NewLinePrinter.Printer);
                logListIf(".. lower start right attaches : \n", startXsLower, ObjectPrinter.NewLinePrinter.Printer);

                // A straight body needs an overlap at least MIN_DISTANCE long, and a gap of at
                // least MIN_DISTANCE between crossings on both sides within it.
                if ((myIntersection != null) && (myIntersection.Length >= MIN_DISTANCE))
                {
                    LoggingCenter.appendToBuffer("\t.. Try to create straight body.",
                        myLog);

                    IList endYs = separateIncidnces(myEndIncidences, myEndApproximation, SIDE_LEFT);
                    logListIf(".. end left attaches : \n", endYs, ObjectPrinter.NewLinePrinter.Printer);

                    MutableInteger freePoint =
                        findCommonFreePoint(startXsIn, endYs, myIntersection);
                    if (freePoint != null)
                    {
                        // Both points share freePoint as their coordinate along the sides, so the
                        // body is a single straight segment.
                        myPoints.Add(new System.Drawing.Point(BoxInfo.getSideConstantCoordinateValue(myStartApproximation, SIDE_RIGHT), freePoint.Value));
                        myPoints.Add(new System.Drawing.Point(BoxInfo.getSideConstantCoordinateValue(myEndApproximation, SIDE_LEFT), freePoint.Value));
                        return;
                    }

                    // No common gap was found. The overlap's first value becomes the largest
                    // obstacle in startXs, so the downward search below places the horizontal run
                    // before the overlap.
                    addToListAndKeepItSorted(startXs, getMIfromOM((int) myIntersection.Min));
                }

                LoggingCenter.appendToBuffer("\n.. create body with one bend. ",
                    myLog);
                logListIf(".. start right attaches : \n", startXs, ObjectPrinter.NewLinePrinter.Printer);

                IList endAttaches = separateIncidnces(myEndIncidences, myEndApproximation, SIDE_UP);
                logListIf(".. end top attaches : \n", endAttaches, ObjectPrinter.NewLinePrinter.Printer);

                // The start side is searched from its largest value down, and the end's top side
                // from its smallest value up. The bend point is (endAttachX, startAttachY).
                MutableInteger startAttachY =
                    searchForFreePlace(startXs, false);
                LoggingCenter.appendToBuffer(".. startAttachY = ", startAttachY, myLog);

                MutableInteger endAttachX =
                    searchForFreePlace(endAttaches, true);
                LoggingCenter.appendToBuffer(".. endAttachX = ", endAttachX, myLog);

                // Example: a start right side at X 100, startAttachY 40, endAttachX 200 and an end
                // top at Y 120 give (100, 40), (200, 40), (200, 120).
                myPoints.Add(new System.Drawing.Point(BoxInfo.getSideConstantCoordinateValue(myStartApproximation, SIDE_RIGHT), startAttachY.Value));
                myPoints.Add(new System.Drawing.Point(endAttachX.Value, startAttachY.Value));
                myPoints.Add(new System.Drawing.Point(endAttachX.Value, BoxInfo.getSideConstantCoordinateValue(myEndApproximation, SIDE_UP)));
            }
            finally
            {
                logListIf("<-- [out] myPoints:\n", myPoints, ObjectPrinter.NewLinePrinter.Printer);
                // The reflection is undone before the turn, because doInitActions turned first and
                // reflected second. This also restores the boxes and guides that attach() reads
                // next.
                if (myHasBeenMirrored)
                {
                    mirror(false);
                    logListIf("<-- [out] mirrored myPoints:\n", myPoints, ObjectPrinter.NewLinePrinter.Printer);
                }

                turn(myReverseRotor);
                logListIf("<-- [out] turned myPoints:\n", myPoints, ObjectPrinter.NewLinePrinter.Printer);
            }
        }

        /// <summary>
        /// Splits an ascending list by myIntersection while keeping all three lists ascending.
        /// Stepping the index back after each RemoveAt keeps the next item from being skipped. Does
        /// nothing when there is no overlap.
        /// </summary>
        private void separateStartRightAttaches(IList upper, IList inIntersection, IList lower)
        {
            if (myIntersection == null)
                return;

            for (int i = 0; i < upper.Count; i++)
            {
                MutableInteger mI = (MutableInteger)upper[i];
                if (myIntersection.segmentContainsPoint(mI.Value))
                {
                    inIntersection.Add(upper[i]);
                    upper.RemoveAt(i);
                    i--;
                }
                else if (mI.Value > myIntersection.Max)
                {
                    lower.Add(upper[i]);
                    upper.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Picks a coordinate among ascending obstacles, walking adjacent pairs upward (fromStart)
        /// or downward. The first gap of at least 2 * MIN_DISTANCE gives a point MIN_DISTANCE past
        /// the obstacle the walk left. Otherwise the middle of the widest gap is used. Example: [0,
        /// 10, 40] gives 10 + 9 = 19 upward and 40 - 9 = 31 downward; [0, 10, 25] upward gives 10 +
        /// 15 / 2 = 17.
        /// </summary>
        private MutableInteger searchForFreePlace(IList obstacles, bool fromStart)
        {
            LoggingCenter.appendToBuffer(
                "-->>>>------search for free place ",
                myLog);
            logListIf("\t --> [in] obstacles ", obstacles, null);
            LoggingCenter.appendToBuffer(
                "\t --> [in] fromStart = " + fromStart, myLog);

            MutableInteger result = null;
            int resultIndex = -1;
            int resultLength = Int32.MinValue;

            int d = fromStart ? 1 : -1;
            int i = fromStart ? 0 : obstacles.Count - 1;
            while (fromStart ? i < obstacles.Count - 1 : i > 0)
            {
                MutableInteger firstObstacle = (MutableInteger)obstacles[i];
                MutableInteger secondObstacle = (MutableInteger)obstacles[i + d];

                // Multiplying by d makes the gap positive in either walk direction, given an
                // ascending list.
                int length = (secondObstacle.Value - firstObstacle.Value) * d;
                if (length >= 2 * MIN_DISTANCE)
                {
                    result = getMIfromOM(firstObstacle.Value + MIN_DISTANCE * d);
                    break;
                }
                else
                {
                    if (length > resultLength)
                    {
                        resultLength = length;
                        resultIndex = i;
                    }
                }
                i += d;
            }

            // A single obstacle forms no pair and is returned unchanged, as for a side whose two
            // ends coincide. Lists from separateIncidnces always hold the side ends, so they are
            // never empty.
            if (result == null)
            {
                if ((resultIndex == -1) && (obstacles.Count == 1))
                {
                    resultIndex = 0;
                    resultLength = 0;
                }

                MutableInteger firstObstacle = new MutableInteger();
                if (resultIndex >= 0)
                    firstObstacle = (MutableInteger) obstacles[resultIndex];

                result = getMIfromOM(firstObstacle.Value + resultLength / 2 * d);
            }

            LoggingCenter.appendToBuffer("\t <-- [out] result = ", result, myLog);
            return result;
        }

        /// <summary>
        /// Finds a coordinate within scope that is free on both sides. upper holds the start
        /// crossings inside the overlap, and lower holds the end's left-side values, added only up
        /// to scope.Max since they ascend. The scope ends bound the gaps, and the widest gap of at
        /// least MIN_DISTANCE wins. A later gap of equal width may replace it, based on how far its
        /// middle lies from scope's centre. Returns null when no gap is wide enough.
        /// </summary>
        private MutableInteger findCommonFreePoint(IList upper, IList lower, LineSegment scope)
        {
            LoggingCenter.appendToBuffer(
                " -->>>> find common free place: ", myLog);
            logListIf("\t --> [in] upper [in scope] : ", upper, null);
            logListIf("\t --> [in] lower : ", lower, null);
            LoggingCenter.appendToBuffer(
                "\t --> [in] scope = ", scope, myLog);

            ArrayList allObstacles = new ArrayList();
            allObstacles.AddRange(upper);
            for (int i = 0; i < lower.Count; i++)
            {
                MutableInteger value = (MutableInteger)lower[i];
                if (value.Value > scope.Max)
                    break;
                addToListAndKeepItSorted(allObstacles, value);
            }

            addToListAndKeepItSorted(allObstacles, getMIfromOM((int)scope.Min));
            addToListAndKeepItSorted(allObstacles, getMIfromOM((int)scope.Max));

            logListIf(".. in scope: ", allObstacles, null);

            int scopeCenter = (int)scope.Center;
            LoggingCenter.appendToBuffer(".. scopeCenter = " + scopeCenter, myLog);

            int maxLength = Int32.MinValue;
            int finalIndex = -1;
            int minDistFromCenter = Int32.MaxValue;
            for (int i = 0; i < allObstacles.Count - 1; i++)
            {
                int thisVal = ((MutableInteger)allObstacles[i]).Value;
                int nextVal = ((MutableInteger)allObstacles[i + 1]).Value;
                int dif = (nextVal - thisVal);
                if (dif >= MIN_DISTANCE && dif >= maxLength)
                {
                    if (dif > maxLength)
                    {
                        maxLength = dif;
                        finalIndex = i;
                    }
                    else
                    {
                        int distFromCenter = Math.Abs(scopeCenter - (thisVal + dif / 2));
                        if (distFromCenter < minDistFromCenter)
                        {
                            minDistFromCenter = distFromCenter;
                            finalIndex = i;
                        }
                    }
                }
            }
            LoggingCenter.appendToBuffer(".. finalIndex = " + finalIndex, myLog);
            LoggingCenter.appendToBuffer(".. minDistFromCenter = " + minDistFromCenter, myLog);
            LoggingCenter.appendToBuffer(".. maxLength = " + maxLength, myLog);

            if (finalIndex != -1)
            {
                int firstObst = ((MutableInteger)allObstacles[finalIndex]).Value;
                int secondObst = ((MutableInteger)allObstacles[finalIndex + 1]).Value;
                int difference = secondObst - firstObst;
                // Middle of the gap, rounded up: obstacles 30 and 45 give 30 + 7 + 1 = 38.
                MutableInteger result = getMIfromOM(firstObst + difference / 2 + difference % 2);

                LoggingCenter.appendToBuffer("\t <-- [out] coordinate = ", result, myLog);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Inserts into an ascending list before the first larger value, or at the end. An equal
        /// value already present leaves the list unchanged. Example: [3, 8] plus 5 gives [3, 5, 8];
        /// adding 8 again changes nothing.
        /// </summary>
        private void addToListAndKeepItSorted(IList list, MutableInteger toBeAdded)
        {
            int i = 0;
            for (; i < list.Count; i++)
            {
                MutableInteger current = (MutableInteger)list[i];
                if (toBeAdded.Value == current.Value)
                {
                    return;
                }
                else if (toBeAdded.Value < current.Value)
                    break;
            }

            list.Insert(i, toBeAdded);
        }

        /// <summary>
        /// Returns the sorted, distinct coordinates along one side of rect. These are the
        /// coordinates of crossing points lying on that side, within the tolerance passed to
        /// pointBelongToSide, plus both ends of the side, which bound every later gap search.
        /// </summary>
        private IList separateIncidnces(IList incidence, System.Drawing.Rectangle rect, sbyte side)
        {
            IList result = new ArrayList();
            bool variable = BoxInfo.getSideVariableCoordinate(side);
            for (int i = 0; i < incidence.Count; i++)
            {
                System.Drawing.Point p = (System.Drawing.Point)incidence[i];

                if (BoxInfo.pointBelongToSide(rect, side, p, 1))
                    addToListAndKeepItSorted(result,
                        getMIfromOM(BoxInfo.getPointCoordinate(p, variable)));
            }

            LineSegment fullSide = BoxInfo.getSideLineTo(rect, side, new LineSegment());
            addToListAndKeepItSorted(result, getMIfromOM((int)fullSide.Min));
            addToListAndKeepItSorted(result, getMIfromOM((int)fullSide.Max));

            return result;
        }

        /// <summary>
        /// Wraps an int in a new MutableInteger so it can go into the sorted obstacle lists.
        /// </summary>
        private MutableInteger getMIfromOM(int value)
        {
            MutableInteger result = new MutableInteger();
            result.Value = value;
            return result;
        }

        /// <summary>
        /// Writes the planned points into the edge. Each end point is first moved onto its shape
        /// along its own segment. If that fails, a new point reaching the shape is added beyond it.
        /// Segments are then filled from consecutive points.
        /// </summary>
        protected internal override void attach()
        {
            LoggingCenter.appendToBuffer("\n-->>--- attach-----------------------",
                myLog);

            // myPoints holds at least two points here, since prepareAttach adds two for a straight
            // body and three for a bent one.
            System.Drawing.Point startPoint = (System.Drawing.Point)myPoints[0];
            System.Drawing.Point startNext = (System.Drawing.Point)myPoints[1];
            System.Drawing.Point possibleNewStart =
                attach(ref startPoint, startNext, StartShape, myStartApproximation);
            myPoints[0] = startPoint;
            LoggingCenter.appendToBuffer(".. possibleNewStart = ", possibleNewStart, myLog);

            // lastIndex is the count, so the last point is at lastIndex - 1.
            int lastIndex = myPoints.Count;
            System.Drawing.Point endPoint = (System.Drawing.Point)myPoints[lastIndex - 1];
            System.Drawing.Point endPrevious = (System.Drawing.Point)myPoints[lastIndex - 2];
            System.Drawing.Point possibleNewEnd =
                attach(ref endPoint, endPrevious, EndShape, myEndApproximation);
            myPoints[lastIndex - 1] = endPoint;
            LoggingCenter.appendToBuffer(".. possibleNewEnd = ", possibleNewEnd, myLog);

            // New points are inserted only after both ends were processed, so the indices used
            // above stay valid.
            if (! possibleNewStart.IsEmpty)
            {
                myPoints.Insert(0, possibleNewStart);
            }
            if (!possibleNewEnd.IsEmpty)
            {
                myPoints.Add(possibleNewEnd);
            }
            logListIf(".. myPoints updated :\n", myPoints, ObjectPrinter.NewLinePrinter.Printer);


            ArrayList availableSegs = new ArrayList();
            availableSegs.AddRange(myEdge.Body.coreSegments());
            IList newBody = new ArrayList();

            for (int i = 0; i < myPoints.Count - 1; i++)
            {
                System.Drawing.Point thisP = (System.Drawing.Point)myPoints[i];
                System.Drawing.Point thatP = (System.Drawing.Point)myPoints[i + 1];

                object seg = null;
                
                if (availableSegs.Count > 0)
                {
                    seg = availableSegs[availableSegs.Count - 1];
                    availableSegs.RemoveAt(availableSegs.Count - 1);
                }

                EdgeSegmentLine useSeg = availableSegs.Count != 0 ? (EdgeSegmentLine)seg : new EdgeSegmentLineImpl();

                // When start and end were swapped, each segment is flipped and put at the front,
                // so the body runs from the edge's real start to its real end. Example: swapped
                // points P0, P1, P2 give the segments P2-P1 and then P1-P0.
                useSeg.OutPoint = myReverseMark ? thatP : thisP;
                useSeg.InPoint = myReverseMark ? thisP : thatP;

                newBody.Insert(myReverseMark ? 0 : newBody.Count, useSeg);
            }

            myEdge.Body.reset(newBody);
        }

        /// <summary>
        /// Moves an end point onto its shape's outline along the line towards guide, the
        /// neighbouring body point. Nothing changes when there is no shape or the point already
        /// lies in the area. p1 and p2 lie on the attach–guide line at factors -scale and 1 +
        /// scale, where scale is the box diagonal over the segment length. A miss returns the
        /// crossing of the shape with the line to the box centre, for attach() to add as an extra
        /// point.
        /// </summary>
        private System.Drawing.Point attach(ref System.Drawing.Point attach, System.Drawing.Point guide, Shape roShape, System.Drawing.Rectangle approximation)
        {
            if ((roShape == null) || pointBelongsToArea(roShape, attach))
                return System.Drawing.Point.Empty;

            var scale = GraphicalUtil.distance(approximation.X, approximation.Y,
                approximation.X + approximation.Width, approximation.Y + approximation.Height) /
                GraphicalUtil.distance(attach, guide);

            var p1 = GraphicalUtil.inPoint(attach, guide, -1 * scale);
            var p2 = GraphicalUtil.inPoint(attach, guide, 1 + scale);

            System.Drawing.Point intersection = getIntersection(roShape, generateLineUtil(p1, p2, false), attach);
            if (intersection.IsEmpty)
            {
                var approxCenter = new System.Drawing.Point(approximation.X + approximation.Width / 2,
                    approximation.Y + approximation.Height / 2);
                var newP = getIntersection(roShape,
                    generateLineUtil(attach, approxCenter, false), attach);
                return newP;
            }
            else
            {
                // A vertical segment (same X) may only slide in Y and a horizontal one only in X,
                // so the segment stays axis-parallel.
                if (attach.X == guide.X)
                    attach.Y = intersection.Y;
                else
                    attach.X = intersection.X;
                return System.Drawing.Point.Empty;
            }
        }

        /// <summary>
        /// Swaps every start/end pair when myReverseMark is set. doInitActions calls it once and
        /// nothing undoes it, which is why the shape lookups and attach() check the mark.
        /// </summary>
        private void reverse()
        {
            if (!myReverseMark)
                return;

            System.Drawing.Rectangle rect = myStartApproximation;
            myStartApproximation = myEndApproximation;
            myEndApproximation = rect;

            System.Drawing.Point point = myStartGuide;
            myStartGuide = myEndGuide;
            myEndGuide = point;

            IList incidences = myStartIncidences;
            myStartIncidences = myEndIncidences;
            myEndIncidences = incidences;

            bool circular = myStartIsCircular;
            myStartIsCircular = myEndIsCircular;
            myEndIsCircular = circular;
        }

        /// <summary>
        /// Reflects all frame data about the line y = myTurnPoint.Y. With direct set, it reflects
        /// only when the start box's top Y is not smaller than the end box's, and returns whether
        /// it did. With direct false it always reflects, undoing an earlier call.
        /// </summary>
        private bool mirror(bool direct)
        {
            if (direct && myStartApproximation.Y < myEndApproximation.Y)
                return false;

            mirror(ref myStartApproximation);
            mirror(ref myEndApproximation);

            mirror(ref myStartGuide);
            mirror(ref myEndGuide);

            mirror(myStartIncidences);
            mirror(myEndIncidences);

            mirror(myPoints);
            return true;
        }

        private void mirror(IList points)
        {
            if (points == null)
                return;
            for (int i = 0; i < points.Count; i++)
            {
                System.Drawing.Point point = (System.Drawing.Point)points[i];
                mirror(ref point);
                points[i] = point;
            }
        }

        private void mirror(ref System.Drawing.Point point)
        {
            // Reflection gives 2 * turnY - y; with turnY 10, a y of 35 becomes -15.
            point.Y -= 2 * (point.Y - myTurnPoint.Y);
        }

        private void mirror(ref System.Drawing.Rectangle rect)
        {
            // A reflected rectangle's new top-left comes from its reflected left-bottom corner, so
            // the size stays the same. Applying it twice gives back the original rectangle.
            System.Drawing.Point corner = BoxInfo.getCornerTo(rect, BoxInfo.LEFT_BOTTOM_CORNER);
            mirror(ref corner);
            rect.Location = corner;
        }

        /// <summary>
        /// Applies one rotor to every stored coordinate, so boxes, guides, crossings and points
        /// stay in the same frame; null lists are skipped.
        /// </summary>
        private void turn(int[] rotor)
        {
            turn(ref myStartApproximation, rotor);
            turn(ref myEndApproximation, rotor);

            turn(ref myStartGuide, rotor);
            turn(ref myEndGuide, rotor);

            turn(ref myStartIncidences, rotor);
            turn(ref myEndIncidences, rotor);

            turn(ref myPoints, rotor);
        }

        /// <summary>
        /// Shifts to the pivot, multiplies, then shifts back; with Identity the point is unchanged.
        /// </summary>
        private void turn(ref System.Drawing.Point point, int[] rotor)
        {
            point.X -= myTurnPoint.X;
            point.Y -= myTurnPoint.Y;

            int newX = point.X * rotor[0] + point.Y * rotor[2];
            int newY = point.X * rotor[1] + point.Y * rotor[3];

            point.X = newX + myTurnPoint.X;
            point.Y = newY + myTurnPoint.Y;
        }

        /// <summary>
        /// Turns two opposite corners, then rebuilds the box from a zero-size rectangle at the
        /// first corner and the second corner passed to AddPointToRectangle. After a turn, the
        /// first corner need not be the top-left.
        /// </summary>
        private void turn(ref System.Drawing.Rectangle rect, int[] rotor)
        {
            System.Drawing.Point p1 = new System.Drawing.Point(rect.X, rect.Y);
            System.Drawing.Point p2 = new System.Drawing.Point((rect.X + rect.Width), (rect.Y + rect.Height));

            turn(ref p1, rotor);
            turn(ref p2, rotor);

            rect.Size = new System.Drawing.Size(0, 0);
            rect.Location = p1;

            SupportClass.RectangleSupport.AddPointToRectangle(ref rect, p2);
        }

        private void turn(ref IList points, int[] rotor)
        {
            if (points == null)
                return;
            for (int i = 0; i < points.Count; i++)
            {
                System.Drawing.Point point = (System.Drawing.Point)points[i];
                turn(ref point, rotor);
                points[i] = point;
            }
        }

        /// <summary>
        /// Resets every per-edge field after the base fields, so the shared instance starts the
        /// next attach(Edge) with no rotor, swap, reflection or points.
        /// </summary>
        protected internal override void clear()
        {
            base.clear();
            
            myStartIncidences = null;
            myEndIncidences = null;

            myStartIsCircular = false;
            myEndIsCircular = false;

            myPreferNonIntersectedArea = false;

            myTurnPoint = System.Drawing.Point.Empty;

            myRotor = null;
            myReverseRotor = null;

            myReverseMark = false;
            myHasBeenMirrored = false;

            myIntersection = null;

            myOverlapRetreat = false;

            myPoints = null;
        }


        /// <summary>
        /// Backing field for OrthInstance; null until first access.
        /// </summary>
        private static CompoundOrthogonalEdgeAttacher ourOrthInstance = null;
    }
}
