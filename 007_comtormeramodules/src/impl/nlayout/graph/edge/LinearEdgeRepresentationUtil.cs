/*
 * Edits edge bodies made of straight line segments: it bends a segment at a point, moves the joint
 * between two segments, and reduces the body afterwards. Both bend and movePoint finish by calling
 * reduceBodyQuietly. That method first merges neighbouring segments of nearly equal orientation.
 * It then repeatedly drops zero-length segments, clips the body where it meets the start or end
 * vertex box (or the core segments of an edge at that end), and cuts out loops where the body
 * crosses itself. The code indexes segments from the start side to the end side: a segment's
 * OutPoint faces the start and its InPoint the end, so segment k's InPoint meets segment k+1's
 * OutPoint.
 */
namespace com.tormera.modules.impl.nlayout.graph.edge {
    using System.Collections;
    using System.Drawing;
    using System;
    using com.tormera.modules.nlayout.geometry;
    using com.tormera.modules.nlayout.graph;
    using com.tormera.modules.nlayout.graph.edge;
    
    
    public class LinearEdgeRepresentationUtil : EdgeRepresentation {
        
        private const int DEFAULT_CORE_SEGMENTS_AMOUNT = 1;
        
        /// <summary>
        /// Segment type code for straight line segments; bend, merging and reduction act only on
        /// segments of this type.
        /// </summary>
        private const int LINE_SEGMENT_TYPE = 5;
        
        public virtual int DefaultCoreSegmentsAmount {
            get {
                return DEFAULT_CORE_SEGMENTS_AMOUNT;
            }
        }
        
        /// <summary>
        /// Builds the default body by handing the edge to the attacher that EdgesUtil returns for
        /// true.
        /// </summary>
        public virtual void calculateDefaultBody(Edge edge) {
            EdgesUtil.getEdgeAttacher(true).attach(edge);
        }
        
        /// <summary>
        /// Splits the first line segment at or after segmentNo into two at bendPoint, then reduces
        /// the body. Returns false without change for a null edge, a (0,0) bend point
        /// (Point.IsEmpty), a negative number, an empty body, or when no line segment is found from
        /// segmentNo on.
        /// </summary>
        public virtual bool bend(Edge edge, Point bendPoint, int segmentNo) {
            if (((edge == null) 
                        || ((bendPoint.IsEmpty == true) 
                        || (segmentNo < 0)))) {
                return false;
            }
            SimpleEdgeBody edgeBody = edge.Body;
            if (edgeBody.Empty) {
                return false;
            }
            EdgeSegment segment = null;
            int index;
            // Scans forward, so a non-line segment at segmentNo is skipped; if segmentNo is past
            // the last segment the loop never runs and segment stays null.
            for (index = segmentNo; (index < edgeBody.SegmentsAmount); index++) {
                segment = edgeBody.getSegmentWithNo(index);
                if ((segment.Type == LINE_SEGMENT_TYPE)) {
                    break;
                }
            }
            // Both checks are needed: null covers a loop that never ran, and the type check covers
            // a scan that ended on a non-line segment.
            if (((segment == null) 
                        || (segment.Type != LINE_SEGMENT_TYPE))) {
                return false;
            }
            EdgeSegmentLine firstSegmentLine = ((EdgeSegmentLine)(segment));
            // The original segment keeps its InPoint and gets bendPoint as its OutPoint, while the
            // new segment runs from the original OutPoint to bendPoint. For example, splitting
            // (0,0)-(10,0) at (5,3) gives (0,0)-(5,3) and (5,3)-(10,0).
            EdgeSegmentLine secondSegmentLine = new EdgeSegmentLineImpl(firstSegmentLine.OutPoint, bendPoint);
            firstSegmentLine.OutPoint = bendPoint;
            // Inserted at the index the search found, directly before the split segment.
            edgeBody.addSegment(index, secondSegmentLine);
            // The core segment ends are read after the insert, so the new segment can be
            // recognised as the first core segment and that body end refreshed; likewise when the
            // split segment is the last core segment.
            EdgeSegment firstCoreSegment = edgeBody.FirstCoreSegment;
            EdgeSegment lastCoreSegment = edgeBody.LastCoreSegment;
            if (firstCoreSegment.Equals(secondSegmentLine)) {
                ((SimpleEdgeBodyImpl)(edge.Body)).updateOneEnd(true);
            }
            if (lastCoreSegment.Equals(firstSegmentLine)) {
                ((SimpleEdgeBodyImpl)(edge.Body)).updateOneEnd(false);
            }
            // Passing false makes the reduction separate the skeleton itself and restore the
            // template afterwards; bend reports true whether or not anything was reduced.
            this.reduceBodyQuietly(edge, false);
            return true;
        }
        
        /// <summary>
        /// Moves joint movedElementNo: segment movedElementNo-1 gets actionPoint as its InPoint and
        /// segment movedElementNo gets it as its OutPoint. Returns true if at least one of the two
        /// was valid and updated.
        /// </summary>
        public virtual bool movePoint(Edge edge, Point actionPoint, int movedElementNo) {
            if (((edge == null) 
                        || ((actionPoint.IsEmpty == true) 
                        || (movedElementNo < 0)))) {
                return false;
            }
            SimpleEdgeBodyImpl edgeBody = ((SimpleEdgeBodyImpl)(edge.Body));
            if (((edgeBody == null) 
                        || edgeBody.Empty)) {
                return false;
            }
            // Both neighbours are cast to line segments, so a non-line segment at either index
            // throws InvalidCastException.
            EdgeSegmentLine firstSegmentLine = ((EdgeSegmentLine)(edgeBody.getSegmentWithNo((movedElementNo - 1))));
            EdgeSegmentLine secondSegmentLine = ((EdgeSegmentLine)(edgeBody.getSegmentWithNo(movedElementNo)));
            bool result = false;
            if (((firstSegmentLine != null) 
                        && firstSegmentLine.Valid)) {
                firstSegmentLine.InPoint = actionPoint;
                result = true;
            }
            if (((secondSegmentLine != null) 
                        && secondSegmentLine.Valid)) {
                secondSegmentLine.OutPoint = actionPoint;
                result = true;
            }
            EdgeSegment firstCoreSegment = edgeBody.FirstCoreSegment;
            EdgeSegment lastCoreSegment = edgeBody.LastCoreSegment;
            // When a moved segment is the first or last core segment, the matching body end is
            // refreshed before reduction.
            if (firstCoreSegment.Equals(firstSegmentLine)) {
                edgeBody.updateOneEndQuietly(true);
            }
            if (lastCoreSegment.Equals(secondSegmentLine)) {
                edgeBody.updateOneEndQuietly(false);
            }
            // Passing true means the skeleton is not separated here and no template is saved or
            // restored.
            this.reduceBodyQuietly(edge, true);
            return result;
        }
        
        /// <summary>
        /// Simplifies the body until a full pass finds nothing to change. Returns true only if a
        /// self-crossing loop was cut; dropping empty segments and clipping at the vertices restart
        /// the pass without setting the result.
        /// </summary>
        public virtual bool reduceBodyQuietly(Edge edge, bool sceletonIsAlreadySeparated) {
            if ((edge == null)) {
                return false;
            }
            CompoundLinearEdgeAttacher attacher = CompoundLinearEdgeAttacher.Instance;
            // Vertex clipping below is skipped when the body is covered completely at the start,
            // or, for a non-loop edge, at the end.
            bool bendDealsWithVertex = attacher.isCoveredCompletely(edge, true);
            if (((bendDealsWithVertex == false) 
                        && (edge.Loop == false))) {
                bendDealsWithVertex = attacher.isCoveredCompletely(edge, false);
            }
            IList oldTemplate = null;
            SimpleEdgeBody edgeBody = edge.Body;
            // The template is saved before separating the skeleton and given back to completeBody
            // at the end, so these two steps run only when the caller has not separated it.
            if ((sceletonIsAlreadySeparated == false)) {
                oldTemplate = edgeBody.getTemplateTo(new ArrayList());
                edgeBody.separateSceleton();
            }
            // Merging runs once before the pass loop; later removals do not trigger another merge.
            this.mergeOneLineSegments(edge.Body);
            Shape startVertexBox = EdgeRepresentationAuxiliaryUtils.getVertexBox(edge.getStart(), edge.startIsVertex());
            Shape endVertexBox = EdgeRepresentationAuxiliaryUtils.getVertexBox(edge.getEnd(), edge.endIsVertex());
            ArrayList startVertexCoreEdges = null;
            // A null box means the start is treated as an edge, so its core segments are collected
            // for overlap tests; the cast to Edge throws if the start is not one.
            if ((startVertexBox == null)) {
                startVertexCoreEdges = new ArrayList();
                startVertexCoreEdges.AddRange(((Edge) edge.getStart()).Body.coreSegments());
            }
            ArrayList endVertexCoreEdges = null;
            if ((endVertexBox == null)) {
                endVertexCoreEdges = new ArrayList();
                endVertexCoreEdges.AddRange(((Edge) edge.getEnd()).Body.coreSegments());
            }
            bool result = false;
            bool wasChanged = true;
            LineSegment boundsToRemove = new LineSegment();
            // Each change breaks out and starts a new pass from index 0, because removals shift
            // the indexes; the loop ends after a pass with no change.
            while (wasChanged) {
                wasChanged = false;
                for (int i = 0; (i < edgeBody.SegmentsAmount); i++) {
                    EdgeSegment segment = edgeBody.getSegmentWithNo(i);
                    if (((segment != null) 
                                && (segment.Valid 
                                && (segment.Type == LINE_SEGMENT_TYPE)))) {
                        EdgeSegmentLineImpl edgeSegmentLine = ((EdgeSegmentLineImpl)(segment));
                        // A zero-length segment is dropped unless it is the body's only segment.
                        if (((segmentIsEmpty(edgeSegmentLine) 
                                    && (edgeBody.SegmentsAmount != 1)) == true)) {
                            boundsToRemove.setBounds(i, i);
                            edgeBody.removeSegments(boundsToRemove, LINE_SEGMENT_TYPE);
                            wasChanged = true;
                            break;
                        }
                        if ((bendDealsWithVertex == false)) {
                            // The end side is checked first: the InPoint moves to where the
                            // segment meets the end box or end edge, and every later segment, from
                            // i+1 to the last, is removed.
                            Point intersection = ((endVertexBox != null) 
                                        ? attacher.getIntersection(endVertexBox, edgeSegmentLine, true)
                                        : this.checkOnOverlappingWithEdgeBodyUtil(endVertexCoreEdges, edgeSegmentLine, false));
                            if ((intersection.IsEmpty == false)) {
                                edgeSegmentLine.InPoint = intersection;
                                boundsToRemove.setBounds((i + 1), (edgeBody.SegmentsAmount - 1));
                                edgeBody.removeSegments(boundsToRemove, LINE_SEGMENT_TYPE);
                                wasChanged = true;
                                break;
                            }
                            // Start side: the OutPoint moves to the crossing, and the earlier
                            // segments, from i-1 down to 0, are removed.
                            intersection = ((startVertexBox != null) 
                                        ? attacher.getIntersection(startVertexBox, edgeSegmentLine, false)
                                        : this.checkOnOverlappingWithEdgeBodyUtil(startVertexCoreEdges, edgeSegmentLine, false));
                            if ((intersection.IsEmpty == false)) {
                                edgeSegmentLine.OutPoint = intersection;
                                boundsToRemove.setBounds((i - 1), 0);
                                edgeBody.removeSegments(boundsToRemove, LINE_SEGMENT_TYPE);
                                wasChanged = true;
                                break;
                            }
                        }
                        // Searches from the last segment back toward i, so the farthest later
                        // crossing is cut first; segments i and j are joined at the crossing and
                        // the segments between them are removed.
                        for (int j = (edgeBody.SegmentsAmount - 1); (j > i); j--) {
                            segment = edgeBody.getSegmentWithNo(j);
                            if (((segment != null) 
                                        && (segment.Valid 
                                        && (segment.Type == LINE_SEGMENT_TYPE)))) {
                                EdgeSegmentLineImpl innerSegmentLine = ((EdgeSegmentLineImpl)(segment));
                                Point intersection = EdgeRepresentationAuxiliaryUtils.getEdgeSegmentIntersectionUtil(edgeSegmentLine, innerSegmentLine, i, j);
                                if ((intersection.IsEmpty == false)) {
                                    edgeSegmentLine.InPoint = intersection;
                                    innerSegmentLine.OutPoint = intersection;
                                    boundsToRemove.setBounds((j - 1), (i + 1));
                                    edgeBody.removeSegments(boundsToRemove, LINE_SEGMENT_TYPE);
                                    wasChanged = true;
                                    break;
                                }
                            }
                        }
                        if (wasChanged) {
                            result = true;
                            break;
                        }
                    }
                }
            }
            if ((sceletonIsAlreadySeparated == false)) {
                edge.Body.completeBody(oldTemplate);
            }
            return result;
        }

        /// <summary>
        /// True when both ends coincide, meaning the segment has zero length.
        /// </summary>
        internal static bool segmentIsEmpty(EdgeSegmentLine segment) {
            Point outPoint = segment.OutPoint;
            Point inPoint = segment.InPoint;
            return ((outPoint.X == inPoint.X) 
                        && (outPoint.Y == inPoint.Y));
        }
        
        /// <summary>
        /// Finds where a segment crosses any of the given core segments, ignoring crossings at its
        /// own ends. Returns the crossing nearest its OutPoint when nearestPointAffixment is true,
        /// otherwise nearest its InPoint; Point.Empty means none. Both callers here pass false.
        /// </summary>
        private Point checkOnOverlappingWithEdgeBodyUtil(IList coreSegments, EdgeSegmentLineImpl segmentToCheck, bool nearestPointAffixment) {
            PlaneSegment innerSegment = new PlaneSegment();
            PlaneSegment testedSegment = new PlaneSegment();
            testedSegment.setBoundPoints(segmentToCheck.OutPoint, segmentToCheck.InPoint);
            Point result = Point.Empty;
            Point resultNearestPoint = ((nearestPointAffixment == true) 
                        ? segmentToCheck.OutPoint
                        : segmentToCheck.InPoint);
            int minimalNearestPointDistance = int.MaxValue;
            // Each element is cast to EdgeSegmentLine, so the list must hold only line segments.
            for (int i = 0; (i < coreSegments.Count); i++) {
                EdgeSegmentLine innerSegmentLine = ((EdgeSegmentLine)(coreSegments[i]));
                innerSegment.setBoundPoints(innerSegmentLine.OutPoint, innerSegmentLine.InPoint);
                Point intersection = PlaneSegment.getIntersection(testedSegment, innerSegment);
                // A crossing at exactly (0,0) is IsEmpty and so counts as no crossing.
                if (((intersection.IsEmpty == false) 
                            && (segmentToCheck.pointDealsWithEnds(intersection) == false))) {
                    // Distances are truncated to int and only a strictly smaller one wins: 12.7
                    // and 12.2 both count as 12, and the earlier crossing is kept.
                    int currentNearestPointDistance = ((int)(GraphicalUtil.distance(resultNearestPoint, intersection)));
                    if ((currentNearestPointDistance < minimalNearestPointDistance)) {
                        minimalNearestPointDistance = currentNearestPointDistance;
                        result = intersection;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Repeatedly joins neighbouring line segments whose ctgPHY values differ by less than 0.1,
        /// restarting the scan after each merge until a pass merges nothing. For example, values
        /// 1.0 and 1.05 are merged, while 1.0 and 1.2 are not.
        /// </summary>
        private void mergeOneLineSegments(SimpleEdgeBody edgeBody) {
            double mergeSegmentKoeff = 0.1;
            double ctgNegInf = double.NegativeInfinity;
            double newOrientation;
            double oldOrientation;
            bool wasSomethingMerged = true;
            PlaneLine orientation = new PlaneLine();
            while (wasSomethingMerged) {
                wasSomethingMerged = false;
                // Starting at negative infinity keeps the first segment from matching, since its
                // difference to any value is infinite.
                oldOrientation = ctgNegInf;
                newOrientation = ctgNegInf;
                for (int i = 0; (i < edgeBody.SegmentsAmount); i++) {
                    EdgeSegment segment = edgeBody.getSegmentWithNo(i);
                    if (((segment != null) 
                                && ((segment.Type == LINE_SEGMENT_TYPE) 
                                && segment.Valid))) {
                        EdgeSegmentLine segmentLine = ((EdgeSegmentLine)(segment));
                        orientation.setGeneratrixPoints(segmentLine.OutPoint, segmentLine.InPoint);
                        newOrientation = orientation.ctgPHY();
                        // Infinite values are clamped to the largest finite doubles, so two
                        // segments both at +infinity give a difference of 0 and merge; infinity
                        // minus infinity would be NaN, which never compares below 0.1.
                        if ((newOrientation == double.NegativeInfinity)) {
                            newOrientation = double.MinValue;
                        }
                        if ((newOrientation == double.PositiveInfinity)) {
                            newOrientation = double.MaxValue;
                        }
                        if ((System.Math.Abs((oldOrientation - newOrientation)) < mergeSegmentKoeff)) {
                            // oldOrientation is finite only if segment i-1 was a valid line
                            // segment, so the pair passed on is always two line segments.
                            this.mergeTwoSucessiveSegments(edgeBody, (i - 1));
                            wasSomethingMerged = true;
                            break;
                        }
                        oldOrientation = newOrientation;
                    } else {
                        // A non-line or invalid segment resets the reference, so the segments on
                        // either side of it are never merged.
                        oldOrientation = ctgNegInf;
                    }
                }
            }
        }
        
        /// <summary>
        /// Extends the first segment's InPoint to the second's and removes the second, so
        /// (0,0)-(5,5) and (5,5)-(10,10) become (0,0)-(10,10). Does nothing if either is not a line
        /// segment.
        /// </summary>
        private void mergeTwoSucessiveSegments(SimpleEdgeBody edgeBody, int firstIndex) {
            EdgeSegment firstSegment = edgeBody.getSegmentWithNo(firstIndex);
            EdgeSegment secondSegment = edgeBody.getSegmentWithNo((firstIndex + 1));
            if (((firstSegment.Type != LINE_SEGMENT_TYPE) 
                        || (secondSegment.Type != LINE_SEGMENT_TYPE))) {
                return;
            }
            ((EdgeSegmentLine)(firstSegment)).InPoint = ((EdgeSegmentLine)(secondSegment)).InPoint;
            edgeBody.removeSegment((firstIndex + 1));
        }
        
        public override string ToString() {
            return "Linear";
        }
    }
}
