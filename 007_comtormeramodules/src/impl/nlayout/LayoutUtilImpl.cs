/*
 * Computes layout helpers for edges and graphs: a label's relative position along an edge, a free
 * location for a rectangle, a whole-graph layout shifted to a requested origin, and a single edge
 * route. For the label weight, the edge body becomes core line segments. The shared
 * ClosestCorePointSearcher walks them to collect the total length and the point nearest the label,
 * and that length up to the nearest point becomes a fraction clamped to 0.05..0.95. Graph and edge
 * layout hand their inputs to LayoutActionCenter actions and cast the action's Result. Free-place
 * search briefly inserts a dummy vertex into the manager's internal graph and deletes it once the
 * corrected shape is known.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.impl.nlayout;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.impl.nlayout.graph.edge;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;

namespace com.tormera.modules.impl.nlayout
{
    public class LayoutUtilImpl : LayoutUtil
    {
        #region constructors

        public LayoutUtilImpl() { }

        #endregion
        #region API implementation

        /// <summary>
        /// Returns 0.5 when there is nothing to measure: a null edge or label, an empty body, or a
        /// body with no core segments. Otherwise the fraction comes from caluclateWeightCoeff.
        /// </summary>
        public virtual double calculateWeightCoefficient(EdgeInfo edgeInfo, LabelDescriptor labelInfo)
        {
            if (edgeInfo == null ||
                CollectionUtil.listIsEmpty(edgeInfo.Body) ||
                labelInfo == null)
            {
                return 0.5;
            }
            // The body is wrapped only to extract coreSegments, which caluclateWeightCoeff later
            // casts to EdgeSegmentLine and reads by index.
            SimpleEdgeBodyImpl body = new SimpleEdgeBodyImpl(null, edgeInfo.Body);
            IList coreSegments = body.coreSegments();
            if (coreSegments.Count == 0)
            {
                return 0.5;
            }
            return caluclateWeightCoeff(coreSegments, labelInfo);
        }

        /// <summary>
        /// Returns Point.Empty, which is (0, 0), for a null context or for a rectangle whose X, Y,
        /// Width and Height are all zero. Otherwise it returns the top-left corner of the shape
        /// that ShapeCorrector produces for the rectangle.
        /// </summary>
        public virtual Point findFreePlace(LayoutManager context, Rectangle rectToBePlaced)
        {
            if (context == null || rectToBePlaced.IsEmpty)
            {
                return Point.Empty;
            }
            // The context must be a LayoutManagerImpl; any other LayoutManager makes this cast
            // throw InvalidCastException.
            Graph graph = ((LayoutManagerImpl) context).InternalGraph;
            Vertex vertex = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createVertex(
                (GraphElementId) null, rectToBePlaced.Location, rectToBePlaced.Size);
            // The rectangle is added as a dummy vertex so ShapeCorrector evaluates it against the
            // graph's existing elements.
            graph.addDummyVertex(vertex);
            Rectangle result = ShapeCorrector.getCorrectShape(graph, vertex, true, null);
            // Deleting the vertex by id after the shape has been read removes the dummy again; if
            // getCorrectShape throws, this line is not reached.
            graph.deleteStar(vertex.Id, null);
            return result.Location;
        }

        /// <summary>
        /// Lays out the graph with the recursive layouter, then shifts every resulting vertex and
        /// edge info so that their combined bounds start at (startX, stratY). A null or empty graph
        /// returns null, and the finally block still closes and flushes the log buffer.
        /// </summary>
        public virtual InfoStore layoutGraph(Graph graph, int startX, int stratY)
        {
            StringBuilder logBuffer = LoggingCenter.createBuffer(LoggingCenter.UtilLogger, 0);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, logBuffer);
            LoggingCenter.appendToBuffer("LayoutUtil: layoutGraph", LoggingCenter.StartSimbol, logBuffer);
            LoggingCenter.appendToBuffer("-->[in] graph", graph, logBuffer);
            try
            {
                if (graph == null || graph.Empty)
                {
                    return null;
                }
                LayoutActionCenter.Action action = LayoutActionCenter.RecursiveLayouter;
                // The action receives its inputs by position: the graph, this instance's
                // myUtilLayoutManager, and three null slots.
                action.init(new Object[] { graph, myUtilLayoutManager, null, null, null });
                action.doAction();
                InfoStore result = (InfoStore) action.Result;

                //BEGIN: translate'em all in order to be enclosed in rect with (0, 0) shift
                com.tormera.modules.nlayout.UtilManager utilMngr = LayoutAccess.UtilManager;
                com.tormera.modules.nlayout.graph.GraphUtil graphUtil = utilMngr.GraphUtil;
                Rectangle rect = new Rectangle();
                ArrayList arr = new ArrayList();
                // Vertex and edge infos share one list so that the bounds pass and the shift pass
                // cover both together. Each pass takes its own enumerator, which starts before the
                // first element.
                arr.AddRange(result.vertexInfos());
                arr.AddRange(result.edgeInfos()); 
                // Example: if the combined bounds come back at X = 40, Y = 25 and the call asked
                // for startX = 10, stratY = 0, the shift below is (-30, -25), which moves the
                // top-left of the bounds to (10, 0).
                rect = graphUtil.calculateCumulativeBoundsFromInfos(arr.GetEnumerator(), rect);
                // apply shift
                graphUtil.applyParallelTranslationForInfos(arr.GetEnumerator(), startX - rect.X, stratY - rect.Y);
                //END: translate'em all in order to be enclosed in rect with (0, 0) shift

                LoggingCenter.appendToBuffer("<-- [out] layouted elements = ", result, logBuffer);
                return result;
            }
            finally
            {
                LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, logBuffer);
                LoggingCenter.UtilLogger.log(0, LoggingCenter.clearBuffer(logBuffer));
            }
        }

        /// <summary>
        /// Routes one edge by running the EdgeRouter action with the four arguments in this order.
        /// No null checks happen here, so the action decides what null inputs do.
        /// </summary>
        public virtual EdgeInfo layoutEdge(
            EdgeInfo info, GraphElementInfo start, GraphElementInfo end, BodyPredictionRequest request)
        {
            LayoutActionCenter.Action action = LayoutActionCenter.EdgeRouter;
            action.init(new Object[] { info, start, end, request });
            action.doAction();
            return (EdgeInfo) action.Result;
        }
        #endregion

        #region private section
        /// <summary>
        /// Layout manager of diagram type "ANY" with the default property manager. It is created
        /// once per LayoutUtilImpl and passed to every recursive layout that layoutGraph starts.
        /// </summary>
        private LayoutManager myUtilLayoutManager =
            new LayoutManagerImpl(LayoutAccess.LayoutFactoryManager.LayoutFactory.getDiagramType("ANY"),
                LayoutAccess.UtilManager.DefaultPropertyManager);

        /// <summary>
        /// Every caluclateWeightCoeff call on this object reuses this one searcher, and init resets
        /// its state. One calculation must therefore read Result before another begins on the same
        /// instance.
        /// </summary>
        private EdgeSegmentActor mySearcher =
            new ClosestCorePointSearcher();

        /// <summary>
        /// Walks core segments, summing their lengths and remembering the point closest to the
        /// label's X, Y together with the index of the segment it lies on. The answer is read
        /// through Result after processing.
        /// </summary>
        public class ClosestCorePointSearcher : EdgeSegmentActor
        {
            private Result myResult;
            private Point myLabelPosition;
            private int myMinDistToCoreSegment;
            private int myIndex;

            private Point myAuxPoint;
            private PlaneSegment myAuxPlaneSegment;


            /// <summary>
            /// initObjects[0] must be a LabelDescriptor, or the cast throws. All running values are
            /// reset here, so init must precede each processing run.
            /// </summary>
            public override void init(Object[] initObjects)
            {
                LabelDescriptor labelInfo = (LabelDescriptor) initObjects[0];
                myLabelPosition = new Point(labelInfo.X, labelInfo.Y);

                myResult = new Result();
                myResult.closestPoint = Point.Empty;
                // Starting at int.MaxValue lets the first distance below it set the closest point
                // and closestSegmentIndex.
                myMinDistToCoreSegment = int.MaxValue;
                myIndex = 0;

                myAuxPoint = Point.Empty;
                myAuxPlaneSegment = new PlaneSegment();
            }

            public override bool checkCondition(EdgeSegment segment)
            {
                return segment != null && segment.Valid;
            }

            public override void doAction(IEnumerator segmentsIterator, EdgeSegment curSegment)
            {
                EdgeSegmentLine lineSegment = (EdgeSegmentLine) curSegment;

                double segLength = GraphicalUtil.distance(lineSegment.OutPoint, lineSegment.InPoint);
                // The running total is truncated to int at each step; for example, lengths 3.7
                // then 2.6 give 3, then 5.
                myResult.totalLength = (int) (myResult.totalLength + segLength);

                myAuxPlaneSegment.setBoundPoints(lineSegment.OutPoint, lineSegment.InPoint);
                double distance = myAuxPlaneSegment.calculateClosestPointOnSegment(myLabelPosition, ref myAuxPoint);
                // Strict less-than keeps the earliest segment when two are equally close. The
                // stored minimum is truncated to int, so later segments are compared against that
                // whole number.
                if (distance < myMinDistToCoreSegment)
                {
                    myResult.closestPoint = new Point(myAuxPoint.X, myAuxPoint.Y);
                    myResult.closestSegmentIndex = myIndex;
                    myMinDistToCoreSegment = (int) distance;
                }
                // myIndex counts doAction calls, so closestSegmentIndex is the segment's position
                // among the segments handed to doAction.
                myIndex++;
            }

            public override Object Result
            {
                get { return myResult; }
            }
        }
        /// <summary>
        /// The defaults mark an untouched search: zero length and index -1, which
        /// caluclateWeightCoeff treats as having no usable nearest point.
        /// </summary>
        private class Result
        {
            public int totalLength = 0;
            public Point closestPoint = Point.Empty;
            public int closestSegmentIndex = -1;
        }

        /// <summary>
        /// The weight is the distance from the first segment's OutPoint to the closest point,
        /// divided by the total length, and kept within 0.05..0.95.
        /// </summary>
        private double caluclateWeightCoeff(IList coreSegments, LabelDescriptor labelInfo)
        {
            StringBuilder logBuffer = LoggingCenter.createBuffer(LoggingCenter.UtilLogger, 0);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "LayoutUtil::caluclate weight coefficient for label", logBuffer);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, logBuffer);
            LoggingCenter.appendToBuffer("--> [in]labelInfo = ", labelInfo, logBuffer);
            // printList runs only when createBuffer returned a buffer, so the segment list is not
            // formatted while logging at this level is off.
            LoggingCenter.appendToBuffer("--> [in]core segments:\n",
                                         logBuffer == null
                                             ? ""
                                             : CollectionUtil.printList(
                                                 coreSegments, ObjectPrinter.NewLinePrinter.Printer),
                                         logBuffer);

            // Weight is assigned before each return, so the finally block logs the value that is
            // actually returned.
            double weight = 0.5;
            try
            {
                mySearcher.init(new Object[] { labelInfo });
                EdgeSegmentActor.Processor.process(mySearcher, coreSegments);
                Result result = (Result) mySearcher.Result;

                // Fallback when nothing measurable was found: the label goes to the nearer end,
                // 0.05 for the first segment's OutPoint and 0.95 for the last segment's InPoint.
                // Equal distances pick 0.95.
                if (result.totalLength == 0 || result.closestSegmentIndex == -1)
                {
                    Point labelCenter = Point.Empty;
                    labelCenter = new Point(labelInfo.X, labelInfo.Y);
                    int distToStart =
                        (int)
                        GraphicalUtil.distance(((EdgeSegmentLine) coreSegments[0]).OutPoint, labelCenter);
                    int distToEnd =
                        (int)
                        GraphicalUtil.distance(
                            ((EdgeSegmentLine) coreSegments[coreSegments.Count - 1]).InPoint, labelCenter);
                    if (distToStart < distToEnd)
                    {
                        weight = 0.05;
                    } else
                    {
                        weight = 0.95;
                    }
                    return weight;
                }
                // Adds the full lengths of the segments before the closest one, then the part of
                // the closest segment from its OutPoint to the closest point. Example: lengths 10
                // and 30 give a total of 40; a closest point 6 past segment 1's OutPoint gives (10
                // + 6) / 40 = 0.4.
                double distToClosest = 0;
                for (int i = 0; i < result.closestSegmentIndex; i++)
                {
                    EdgeSegmentLine segment = (EdgeSegmentLine) coreSegments[i];
                    distToClosest += GraphicalUtil.distance(segment.OutPoint, segment.InPoint);
                }
                EdgeSegmentLine curSegment = (EdgeSegmentLine) coreSegments[result.closestSegmentIndex];
                distToClosest += GraphicalUtil.distance(curSegment.OutPoint, result.closestPoint);
                weight = distToClosest/result.totalLength;
                // Clamping keeps the label off the very ends: a raw 0.01 becomes 0.05 and 0.99
                // becomes 0.95.
                weight = Math.Max(weight, 0.05);
                weight = Math.Min(weight, 0.95);
                return weight;

            } finally
            {
                // Runs after both returns, writing the weight and the end marker and then flushing
                // the buffer to UtilLogger.
                LoggingCenter.appendToBuffer("<-- [out] weight = " + weight, logBuffer);
                LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, logBuffer);
                LoggingCenter.UtilLogger.log(0, LoggingCenter.clearBuffer(logBuffer));
            }
        }
        #endregion

    }
}
