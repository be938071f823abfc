/*
 * Computes where a straight compound edge meets the shapes at its two ends and rebuilds the edge
 * body from those attach points. attach(edge) first runs initAttach and doInitActions to fill the
 * per-call fields: guides, approximation rectangles, areas and the other edges touching each end.
 * attach() then picks attach points from a first approximation, from a straightening pass, or from
 * a line offset from parallel brother edges, and avoidIntersections adjusts each end against other
 * edges. checkAttach, getIntersection and isCoveredCompletely reuse the same fields for single
 * checks, and each resets them with clear() in a finally block. Incidence.init runs its nested
 * checkAttach on a second instance, so that call's clear() leaves the outer fields intact.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using GraphicalUtil = com.tormera.modules.nlayout.geometry.GraphicalUtil;
using EdgeSegment = com.tormera.modules.nlayout.graph.edge.EdgeSegment;
using EdgeSegmentActor = com.tormera.modules.nlayout.graph.edge.EdgeSegmentActor;
using EdgeSegmentLine = com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine;
using MutableBoolean = com.tormera.modules.nlayout.util.MutableBoolean;

namespace com.tormera.modules.impl.nlayout.graph.edge {
	/// <summary> An implementation of EdgeAttacher abstraction, that is aimed to attach a compound edge.
	/// 
	/// </summary>
	/// <see cref="SimpleLinearEdgeAttacher">
	/// </see>
	public class CompoundLinearEdgeAttacher:EdgeAttacher {
	    /// <summary> Returns the single instance of the attacher, that could be used to check attach or
	    /// intersections.
	    /// 
	    /// </summary>
	    internal static CompoundLinearEdgeAttacher Instance {
	        // Created lazily on the first read; every later read returns the same object.
	        get {
	            if (ourAttacher == null){
	                ourAttacher = new CompoundLinearEdgeAttacher();
	            }
	            return ourAttacher;
	        }
	        
	    }
	    /// <summary> Returns the single instance of the attacher, that could be used to check attach or
	    /// intersections.
	    /// 
	    /// </summary>
	    private static CompoundLinearEdgeAttacher AttacherOnDuty {
	        // A second lazily created instance, used by Incidence.init for its nested checkAttach
	        // calls. checkAttach ends with clear(), so running it on the instance whose attach is
	        // in progress would wipe that instance's edge, guides and incidence lists midway.
	        get {
	            if (ourAttacherOnDumy == null){
	                ourAttacherOnDumy = new CompoundLinearEdgeAttacher();
	            }
	            return ourAttacherOnDumy;
	        }
	        
	    }
		// variables
		
		private static CompoundLinearEdgeAttacher ourAttacher = null;
		
		
		/// <summary>
		/// Per-call state, set by the init methods, read by the helpers below and reset by clear().
		/// Guides are reference points for each end: a vertex center or side midpoint, or a point
		/// on an end edge. Approximations are the ends' bounding rectangles, and they are
		/// zero-sized for an edge end.
		/// </summary>
		protected internal Edge myEdge;
		protected internal Point myStartGuide;
		protected internal Point myEndGuide;
		protected internal Shape myStartArea;
		protected internal Shape myEndArea;
		protected internal Rectangle myStartApproximation;
		protected internal Rectangle myEndApproximation;
		/// <summary>
		/// Edges at the start and at the end, other than brothers, whose attach passed checkAttach.
		/// separateNonBrotherIncidences fills these lists and avoidIntersections reads them.
		/// </summary>
		private IList myStartIncidences;
		protected internal IList myEndIncidences;
		/// <summary>
		/// Results of attach(): the points where the core segment meets the start shape and the end
		/// shape.
		/// </summary>
		protected internal Point myStartAttach;
		protected internal Point myEndAttach;
		
		
		protected internal const int ATTACH_PROXIMITY = 1;
		
		protected internal const int SMALL_DIAMETER = 21;
		
		/// <summary>
		/// Initial guide value in doInitActions, so an end edge's closest-point lookup has a
		/// defined reference before the other guide is computed.
		/// </summary>
		private static Point NULL_POINT = new Point(- 1, - 1);
		
		// constructors
		
		private static CompoundLinearEdgeAttacher ourAttacherOnDumy = null;
		
		/// <summary>
		/// Sideways offset in pixels for the parallel lines tried in attach() beside brothers and
		/// in avoidIntersections beside overlapping segments.
		/// </summary>
		protected internal const int STEP_SIZE = 6;
		
		
		protected internal CompoundLinearEdgeAttacher() {
			InitBlock();
		}
		
        /// <summary>
        /// The coverage checker keeps this instance so its log lines go to the current myLog and it
        /// can call pointBelongsToArea.
        /// </summary>
        private void  InitBlock() {
            myCoverageChecker = new CoverageChecker(this);
        }
		// interface methods
		
		/// <summary> Attaches the edge, given in argument.
		/// 
		/// </summary>
		/// <param name="edge">
		/// an edge that should be attached to its end points
		/// </param>
		/// <seealso cref="EdgeAttacher#attach(Edge) ">
		/// </seealso>
		public virtual void  attach(Edge edge) {
			// Each call gets a new log buffer, which the finally block sends to the logger in one
			// piece.
			myLog = LoggingCenter.createBuffer(LoggingCenter.EdgeBodyCalculationLogger, 0);
			try {
				LoggingCenter.appendToBuffer("\n--------attach------------------------", myLog);
				LoggingCenter.appendToBuffer("[in]\tedge = ", edge, myLog); 
				LoggingCenter.appendToBuffer("[..] edge.start = ", edge.getStart(), myLog);
				LoggingCenter.appendToBuffer("[..] edge.end = ", edge.getEnd(), myLog);
				// Returning here still runs the finally block, so clear() and the log flush also
				// happen when init fails.
				if (!initAttach(edge)){
				    LoggingCenter.appendToBuffer(" --> init failed", myLog);
					return ;
				}
				attach();
				LoggingCenter.appendToBuffer(" --> start attach = ", myStartAttach, myLog);
				LoggingCenter.appendToBuffer(" --> end attach = ", myEndAttach, myLog);
	            // Reuses the body's first core segment if there is one, otherwise a new one; the
	            // body is then reset and rebuilt around it.
	            EdgeSegmentLine coreSegment = myEdge.Body.FirstCoreSegment ?? new EdgeSegmentLineImpl();
	            // out point
	            double angle = 57.29577951308232 * System.Math.Atan2(System.Math.Abs(myEndAttach.Y - myStartAttach.Y), System.Math.Abs(myEndAttach.X - myStartAttach.X));
	            // angle is the slope of the start-to-end attach line in degrees. Atan2 of the
	            // absolute differences gives 0 to 90 after the radian-to-degree scaling; for
	            // example dx = 10 and dy = 20 gives about 63°. When rounded is false and the slope
	            // exceeds 30°, horizontal stub segments may be added below.
	            bool rounded = myEdge.getDescriptor().Constraints.getBoolConstraint(1);
	            if (!rounded && angle > Convert.ToDouble(30))
	            {
	                VertexDescriptor descriptorStart = null;
	                if (myEdge.startIsVertex())
	                    descriptorStart = ((Vertex)myEdge.getStart()).getDescriptor();
	                VertexDescriptor descriptorEnd = null;
	                if (myEdge.endIsVertex())
	                    descriptorEnd = ((Vertex)myEdge.getEnd()).getDescriptor();
	                // DetermineAttachSide is called with the same rectangles as in doInitActions,
	                // so it reports the same sides that were used there to place the side-midpoint
	                // guides.
	                bool horizontalStart = descriptorStart != null && descriptorStart.Constraints.getBoolConstraint(64);
	                bool horizontalEnd = descriptorEnd != null && descriptorEnd.Constraints.getBoolConstraint(64);
	                bool insertedLeftStart = false;
	                bool insertedLeftEnd = false;
	                if (horizontalStart || horizontalEnd)
	                {
	                    PerpendicularLineDetails.DetermineAttachSide(myStartApproximation, myEndApproximation, out insertedLeftStart, out insertedLeftEnd);
	                }
	                EdgeSegmentLine startConnectingSegment = null;
	                // Because of the startIsVertex guard, descriptorStart has been assigned from
	                // the start vertex before its Constraints are read.
	                bool startVerticalAlign = myEdge.startIsVertex() && descriptorStart.Constraints.getBoolConstraint(128);
	                if (horizontalStart && startVerticalAlign)
	                {
	                    // A 20-pixel horizontal stub leaves the start attach, and the core begins
	                    // where the stub ends. Example: start attach (100, 50) with
	                    // insertedLeftStart gives the stub (100, 50)->(120, 50), and the core
	                    // starts at (120, 50).
	                    int x = insertedLeftStart ? myStartAttach.X + 20 : myStartAttach.X - 20;
	                    startConnectingSegment = new EdgeSegmentLineImpl();
	                    startConnectingSegment.OutPoint = myStartAttach;
	                    startConnectingSegment.InPoint = new System.Drawing.Point(x, myStartAttach.Y);
	                    coreSegment.OutPoint = startConnectingSegment.InPoint;
	                }
	                else
	                {
	                    coreSegment.OutPoint = myStartAttach;
	                }
	                EdgeSegmentLine endConnectingSegment = null;
	                bool endVerticalAlign = myEdge.endIsVertex() && descriptorEnd.Constraints.getBoolConstraint(128);
	                if (horizontalEnd && endVerticalAlign)
	                {
	                    // Mirrors the start case: the core ends 20 pixels to the side of the end
	                    // attach, and a stub joins that point to the attach.
	                    int x = insertedLeftEnd ? myEndAttach.X + 20 : myEndAttach.X - 20;
	                    coreSegment.InPoint = new System.Drawing.Point(x, myEndAttach.Y);
	                    endConnectingSegment = new EdgeSegmentLineImpl();
	                    endConnectingSegment.OutPoint = coreSegment.InPoint;
	                    endConnectingSegment.InPoint = myEndAttach;
	                }
	                else
	                {
	                    coreSegment.InPoint = myEndAttach;
	                }
	                // Segments are added in path order: start stub, core, end stub. Either stub is
	                // left out when its flags are not both set.
	                myEdge.Body.reset(null);
	                if (startConnectingSegment != null)
	                {
	                    myEdge.Body.addSegment(startConnectingSegment);
	                }
	                myEdge.Body.addSegment(coreSegment);
	                if (endConnectingSegment != null)
	                {
	                    myEdge.Body.addSegment(endConnectingSegment);
	                }
	            }
	            else
	            {
	                // When rounded is set or the slope is 30° or less, the body becomes one core
	                // segment from the start attach to the end attach.
	                coreSegment.OutPoint = myStartAttach;
	                coreSegment.InPoint = myEndAttach;
	                myEdge.Body.reset(null);
	                myEdge.Body.addSegment(coreSegment);
	            }
			} catch (Exception exception) {
				// Any exception is logged and swallowed, and the body is left in whatever state it
				// had reached.
				LoggingCenter.appendToBuffer("compound edge attacher failed ", exception, myLog);
			} 
			finally {
				clear();
                LoggingCenter.appendToBuffer("----------------------------------------\n", myLog);
                LoggingCenter.EdgeBodyCalculationLogger.log(0, LoggingCenter.clearBuffer(myLog));
			}
		}
		
		/// <summary> Checks, whether the given edge could be attached to the given end point.
		/// 
		/// </summary>
		/// <param name="edge">
		/// an edge that should be checked for attach to an
		/// end point
		/// </param>
		/// <param name="start">
		/// a flag that defines, if the edge's start or end
		/// should be checked for attach
		/// </param>
		/// <returns> true, if the edge could be attached to the end point,
		/// otherwise false
		/// </returns>
		/// <seealso cref="EdgeAttacher#checkAttach(Edge,boolean) ">
		/// </seealso>
		public virtual bool checkAttach(Edge edge, bool start) {
			myLog = LoggingCenter.createBuffer(LoggingCenter.EdgeBodyCalculationLogger, 0);
			LoggingCenter.appendToBuffer("\n-----checkAttach---------------------------", myLog);
			LoggingCenter.appendToBuffer("[in] edge = ", edge, myLog); 
			LoggingCenter.appendToBuffer("[..] edge.Start = ", edge.getStart(), myLog);
			LoggingCenter.appendToBuffer("[..] edge.End = ", edge.getEnd(), myLog);
			LoggingCenter.appendToBuffer("[in] start = " + start, myLog);
			// initCheckAttach loads the vertex shape into myStartArea and the edge's first or last
			// core segment into the guides. It casts the checked end to Vertex, so callers pass
			// only edges whose checked end is a vertex, as Incidence.init ensures.
			if (!initCheckAttach(edge, start)){
				return false;
			}
			try {
				// The result is true when the segment's attach end sits on the boundary of the
				// vertex shape, judged by whether probe points around it fall inside or outside.
				bool result = checkAttach();
				LoggingCenter.appendToBuffer(" --> result = " + result, myLog);
				return result;
			} finally {
				clear();
                LoggingCenter.appendToBuffer("-------------------------------------------\n", myLog);
                LoggingCenter.EdgeBodyCalculationLogger.log(0, LoggingCenter.clearBuffer(myLog));
			}
		}
		
		/// <summary> Gets the intersection point of the given area of shape and edge segment
		/// 
		/// </summary>
		/// <returns> EMPTY_POINT, if there is no intersection, given segment - if the
		/// specified area covers the whole segment
		/// </returns>
		public virtual Point getIntersection(Shape area, EdgeSegmentLine segment, bool startIsGuide) {
			// Loads the area into myStartArea and the segment's OutPoint and InPoint into the
			// guides. A null area or an invalid segment gives Point.Empty at once.
			if (!initGetIntersection(area, segment)){
				return Point.Empty;
			}
			try {
				return getIntersection(startIsGuide);
			} finally {
				clear();
			}
		}
		
		/// <summary> Checks whether the given edge is wholly covered by its start
		/// </summary>
		/// <param name="edge">
		/// </param>
		/// <param name="byStart">
		/// </param>
		/// <returns>
		/// </returns>
		public virtual bool isCoveredCompletely(Edge edge, bool byStart) {
			myLog = LoggingCenter.createBuffer(LoggingCenter.EdgeBodyCalculationLogger, 0);
			LoggingCenter.appendToBuffer("\n-----isCoveredCompletely---------------------------", myLog);
			LoggingCenter.appendToBuffer("[in] edge = ", edge, myLog); 
			LoggingCenter.appendToBuffer("[..] edge.Start = ", edge.getStart(), myLog);
			LoggingCenter.appendToBuffer("[..] edge.End = ", edge.getEnd(), myLog);
			LoggingCenter.appendToBuffer("[in] byStart = " + byStart, myLog);
			try {
				// An invalid body counts as not covered, and so does a checked end that is not a
				// vertex.
				if (edge == null || !edge.Body.Valid)
					return false;
				
				if (byStart?!edge.startIsVertex():!edge.endIsVertex())
					return false;
				
				VertexDescriptor descriptor =((Vertex) (byStart?edge.getStart():edge.getEnd())).getDescriptor();
				LoggingCenter.appendToBuffer("[in] target descriptor = ", descriptor, myLog);
				// A compound vertex is tested against its own area; any other vertex is tested
				// against a rectangle shape built from its descriptor bounds.
				Shape checkArea = descriptor.Compound?descriptor.Area:LayoutAccess.LayoutFactoryManager.GraphElementFactory.createShape(getApproximation(descriptor));
				
				// init sets the checker's result to true. Stepping along the core segments it is
				// given turns the result false at the first sample outside checkArea, so the edge
				// counts as covered only if every sampled point touched the area.
				myCoverageChecker.init(new System.Object[]{checkArea});
				EdgeSegmentActor.Processor.process(myCoverageChecker, edge.Body.coreSegments());
				bool result = ((MutableBoolean) myCoverageChecker.Result).Value;
				LoggingCenter.appendToBuffer(" --> result = " + result, myLog);
				return result;
			} finally {
				LoggingCenter.appendToBuffer("-------------------------------------------\n", myLog);
                LoggingCenter.EdgeBodyCalculationLogger.log(0, LoggingCenter.clearBuffer(myLog));
				clear();
			}
		}
		
		// protected methods
		private EdgeSegmentActor myCoverageChecker;
		protected internal StringBuilder myLog;

        /// <summary>
        /// Stores the edge for the other helpers; it returns false only for a null edge.
        /// </summary>
        protected internal virtual bool commonInit(Edge edge)
		{
			myEdge = edge;
			return myEdge != null;
		}
		
		/// <summary>
		/// Both ends must be set, because doInitActions dereferences them.
		/// </summary>
		protected internal virtual bool initAttach(Edge edge) {
			if (!commonInit(edge)){
				return false;
			}
			if (edge.getStart() == null || edge.getEnd() == null)
				return false;
			return doInitActions();
		}
		
		protected internal virtual bool  doInitActions() {
			// The guides start at NULL_POINT so each edge-end branch below has a reference. The
			// start lookup sees NULL_POINT for the end guide in every case. The end lookup sees a
			// real start guide only when the start is an edge, because a vertex start guide is set
			// further down.
			myStartGuide = NULL_POINT;
			myEndGuide = NULL_POINT;
			GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
			VertexDescriptor startDescriptor = null;
			if (myEdge.startIsVertex())
			{
				startDescriptor = ((Vertex) myEdge.getStart()).getDescriptor();
				myStartArea = startDescriptor.Area;
				myStartApproximation = getApproximation(startDescriptor);
			}
			else
			{
				// An edge end gets its guide from its own end edge and a zero-size rectangle at
				// that guide, which isDummy later recognises as an edge end.
				myStartGuide = EdgeRepresentationAuxiliaryUtils.getClosestPointOnEdge((Edge)myEdge.getStart(), myEndGuide);
				myStartApproximation = new System.Drawing.Rectangle(myStartGuide.X, myStartGuide.Y, 0, 0);
			}
			VertexDescriptor endDescriptor = null;
			if (myEdge.endIsVertex())
			{
				endDescriptor = ((Vertex) myEdge.getEnd()).getDescriptor();
				myEndArea = endDescriptor.Area;
				myEndApproximation = getApproximation(endDescriptor);
			}
			else
			{
				myEndGuide = EdgeRepresentationAuxiliaryUtils.getClosestPointOnEdge((Edge)myEdge.getEnd(), myStartGuide);
				myEndApproximation = new System.Drawing.Rectangle(myEndGuide.X, myEndGuide.Y, 0, 0);
			}
	        // Flag 64 on a vertex descriptor, kept as horizontalStart and horizontalEnd, moves
	        // that vertex's guide from its center to a side midpoint.
	        bool horizontalStart = startDescriptor != null && startDescriptor.Constraints.getBoolConstraint(64);
	        bool horizontalEnd = endDescriptor != null && endDescriptor.Constraints.getBoolConstraint(64);
	        bool insertedLeftStart = false;
	        bool insertedLeftEnd = false;
	        if (horizontalStart || horizontalEnd)
	        {
	            PerpendicularLineDetails.DetermineAttachSide(myStartApproximation, myEndApproximation, out insertedLeftStart, out insertedLeftEnd);
	        }
            if (myEdge.startIsVertex())
			{
                if (horizontalStart)
                {
                    // With flag 64 the guide is the middle of the right or left side, as chosen by
                    // DetermineAttachSide; otherwise it is the rectangle center. Example:
                    // approximation (10, 20, 40, 30) gives right (50, 35), left (10, 35) or center
                    // (30, 35).
                    myStartGuide = insertedLeftStart ? new System.Drawing.Point(myStartApproximation.Right, myStartApproximation.Y + myStartApproximation.Height / 2) : new System.Drawing.Point(myStartApproximation.Left, myStartApproximation.Y + myStartApproximation.Height / 2);
                }
                else
                {
                    myStartGuide = new System.Drawing.Point(myStartApproximation.X + myStartApproximation.Width / 2, myStartApproximation.Y + myStartApproximation.Height / 2);
                }
				// A vertex without its own area uses its approximation rectangle as its shape.
				if (myStartArea == null)
				{
                    myStartArea = factory.createShape(myStartApproximation);
				}
			}
			if(myEdge.endIsVertex())
			{
                if (horizontalEnd)
                {
                    myEndGuide = insertedLeftEnd ? new System.Drawing.Point(myEndApproximation.Right, myEndApproximation.Y + myEndApproximation.Height / 2) : new System.Drawing.Point(myEndApproximation.Left, myEndApproximation.Y + myEndApproximation.Height / 2);
                }
                else
                {
                    myEndGuide = new System.Drawing.Point(myEndApproximation.X + myEndApproximation.Width / 2, myEndApproximation.Y + myEndApproximation.Height / 2);
                }
				if (myEndArea == null)
				{
                    myEndArea = factory.createShape(myEndApproximation);
				}
			}
			Graph parentGraph = myEdge.ParentGraph;
			// Collects, for each end, the other edges whose attach there passes checkAttach. Each
			// check runs on AttacherOnDuty, so the fields of this instance stay intact.
			separateNonBrotherIncidences(parentGraph, true);
			LoggingCenter.appendToBuffer("myStartIncidences = ", CollectionUtil.printList(myStartIncidences, ObjectPrinter.NewLinePrinter.Printer), myLog);
			separateNonBrotherIncidences(parentGraph, false);
			LoggingCenter.appendToBuffer("myEndIncidences= ", CollectionUtil.printList(myEndIncidences, ObjectPrinter.NewLinePrinter.Printer), myLog);
			return true;
		}

        /// <summary>
        /// A compound vertex uses the bounds of its area shape; any other vertex uses the
        /// descriptor's own position and size.
        /// </summary>
        private Rectangle getApproximation(VertexDescriptor descriptor)
        {
            Rectangle result = Rectangle.Empty;
            if (descriptor.Compound)
            {
                Rectangle rcBounds = descriptor.Area.getBounds();
                result = new Rectangle(rcBounds.X, rcBounds.Y, rcBounds.Width, rcBounds.Height);
            }
            else
            {
                result = new Rectangle(descriptor.X, descriptor.Y, descriptor.Width, descriptor.Height);
            }
            return result;
        }
		private bool initCheckAttach(Edge edge, bool start) {
			if (!commonInit(edge)){
				return false;
			}
			// The checked end is cast to Vertex without a test, so this method relies on its
			// caller for that.
			Vertex guide = (Vertex) (start?edge.getStart():edge.getEnd());
			
			VertexDescriptor descriptor = guide.getDescriptor();
			if (descriptor == null) {
				return false;
			}
			
            if (!descriptor.Compound)
            {
                myStartArea = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createShape(new Rectangle(descriptor.X, descriptor.Y, descriptor.Width, descriptor.Height));
            }
			else
			{
				myStartArea = descriptor.Area;
			}
            EdgeSegmentLine line = start ? edge.Body.FirstCoreSegment : edge.Body.LastCoreSegment;
			if (line == null || !line.Valid)
				return false;
			// For the start end, the segment's OutPoint is the attach point and becomes
			// myEndGuide, the point checkAttach() probes around, while myStartGuide is the far
			// end. The end case mirrors this with InPoint.
			myStartGuide = start?line.InPoint:line.OutPoint;
			myEndGuide = start?line.OutPoint:line.InPoint;
			// A zero-length segment has its probe target moved 3 pixels left, so checkAttach() has
			// a direction to probe along.
			if (myStartGuide.Equals(myEndGuide)){
				myEndGuide.X = myEndGuide.X - 3;
			}
			// Writes myEndGuide.X back into the segment's attach point. That X differs only when
			// the 3-pixel shift above was applied, and in that case the checked edge's body is
			// changed.
			if (start)
				line.OutPoint = new Point(myEndGuide.X, line.OutPoint.Y);
			else
				line.InPoint = new Point(myEndGuide.X, line.InPoint.Y);
			return true;
		}
		
		/// <summary>
		/// No logging and no approximations are set here: getIntersection(bool) uses only
		/// myStartArea and the two guides.
		/// </summary>
		private bool initGetIntersection(Shape area, EdgeSegmentLine segment) {
			if ((area == null) || segment == null || !segment.Valid) 
				return false;
			myStartArea = area;
			myStartGuide = segment.OutPoint;
			myEndGuide = segment.InPoint;
			return true;
		}
		
		private void  firstApproximation() {
			// An edge end, which has a zero-size approximation, attaches exactly at its guide,
			// stored as the rectangle's corner. When both ends are edge ends nothing else is
			// computed.
			bool startIsDummy = isDummy(myStartApproximation);
			bool endIsDummy = isDummy(myEndApproximation);
			if (startIsDummy){
				myStartAttach = new Point(myStartApproximation.X, myStartApproximation.Y);
			}
			if (endIsDummy) {
				myEndAttach = new Point(myEndApproximation.X, myEndApproximation.Y);
			}
			if (startIsDummy && endIsDummy) {
				return ;
			}
	        //в случае когда вершины лежат одна в другой
			if (covers(myStartApproximation, myEndApproximation)) {
				// Nested ends are handled by firstApproximationCovered, which probes along a
				// vertical line through the inner end's guide.
				firstApproximationCovered(true, startIsDummy, endIsDummy);
				return ;
			}
			if (covers(myEndApproximation, myStartApproximation)) {
				firstApproximationCovered(false, startIsDummy, endIsDummy);
				return ;
			}
			// Otherwise a thin band along the guide-to-guide line, stretched past both guides, is
			// intersected with each vertex shape. Each end takes the crossing nearest the other
			// end's guide, or its own guide if there is no crossing.
			Shape line = generateLineUtil(myStartGuide, myEndGuide, false);
			if (!startIsDummy)
			{
				myStartAttach = getIntersection(myStartArea, line, myEndGuide);
				if (myStartAttach.IsEmpty) {
					myStartAttach = new Point(myStartGuide.X, myStartGuide.Y);
				}
			}
			if (!endIsDummy)
			{
				myEndAttach = getIntersection(myEndArea, line, myStartGuide);
				if (myEndAttach.IsEmpty) {
				    myEndAttach = new Point(myEndGuide.X, myEndGuide.Y);
				}
			}
		}
		
		/// <summary>
		/// True when toBeTested lies inside coverage. Its center must get COMMON_WRONG from
		/// getSidePointBelongs, and then its top-left corner must be contained (for a zero-size
		/// rectangle), or both its top-left and bottom-right corners. Rectangle.Contains excludes
		/// the right and bottom edges, so a corner exactly on them fails.
		/// </summary>
		private bool covers(Rectangle coverage, Rectangle toBeTested) {
			Point center = new Point(toBeTested.X + toBeTested.Width / 2, toBeTested.Y + toBeTested.Height / 2);
			if (BoxInfo.getSidePointBelongs(coverage, center) != BoxInfo.COMMON_WRONG)
				return false;

			return isDummy(toBeTested) ? coverage.Contains(toBeTested.X, toBeTested.Y) : coverage.Contains(toBeTested.X, toBeTested.Y) && coverage.Contains(toBeTested.X + toBeTested.Width, toBeTested.Y + toBeTested.Height);
		}
		
		private void  firstApproximationCovered(bool startCoversEnd, bool startIsDummy, bool endIsDummy) {
			LoggingCenter.appendToBuffer("~~~[first approximation covered] ~~~", myLog);
			// The probe line runs vertically through the inner end's guide and reaches the outer
			// rectangle's diagonal length above and below it. Example: an outer rectangle of 60x80
			// has a diagonal of 100, so an inner guide at (50, 50) gives the line from (50, -50)
			// to (50, 150).
			int shiftDistance = (int) diagonal(startCoversEnd);
			Point coverPoint = startCoversEnd?myEndGuide:myStartGuide; 
			Point startGuide = new Point(coverPoint.X, coverPoint.Y - shiftDistance);
			Point endGuide = new Point(coverPoint.X, coverPoint.Y + shiftDistance);
			LoggingCenter.appendToBuffer("strat guide = ", startGuide, myLog);
			LoggingCenter.appendToBuffer("end guide = ", endGuide, myLog);
			Shape line = generateLineUtil(startGuide, endGuide, false);
			// The outer end takes the crossing nearest the inner guide. The inner end, unless it
			// is an edge end, then takes the crossing nearest that outer attach.
			if (startCoversEnd)
				{
				myStartAttach = getIntersection(myStartArea, line, coverPoint);
				LoggingCenter.appendToBuffer("intersection  = ", myStartAttach, myLog);
				if (myStartAttach.IsEmpty) {
					myStartAttach = new Point(myStartGuide.X, myStartGuide.Y);
				}
				if (!endIsDummy)
					{
					myEndAttach = getIntersection(myEndArea, line, myStartAttach);
					if (myEndAttach.IsEmpty) {
						myEndAttach = new Point(myEndGuide.X, myEndGuide.Y);
					}
				}
			}
				else
				{
				myEndAttach = getIntersection(myEndArea, line, coverPoint);
				if (myEndAttach.IsEmpty) {
				    myEndAttach = new Point(myEndGuide.X, myEndGuide.Y);
				}
				if (!startIsDummy)
					{
                    myStartAttach = getIntersection(myStartArea, line, myEndAttach);
					if (myStartAttach.IsEmpty) {
						myStartAttach = new Point(myStartGuide.X, myStartGuide.Y);
					}
				}
			}
		}
		
		/// <summary> Gets the point that is placed on both roShape and generatedLine, that in the same
		/// time is closest to the alters guide.
		/// <p>
		/// Generated value could be used as the final attach point for an edge, if there is no brothers.
		/// 
		/// </summary>
		/// <param name="roShape">
		/// @param generatedLine
		/// </param>
		/// <param name="of">
		/// edge exclusive intersection
		/// 
		/// </param>
		/// <param name="alterGuide">
		/// </param>
		/// <returns> 
		/// </returns>
		/// <seealso cref="#findClosestPointUtil(Collection,Point) ">
		/// </seealso>
		/// <seealso cref="#generateLineUtil(Point, Point, boolean) ">
		/// </seealso>
		protected internal virtual Point getIntersection(Shape roShape, Shape generatedLine, Point alterGuide) {
			// The shape is cloned and the intersection points are taken from the copy. A null
			// shape gives Point.Empty.
			if (roShape == null)
				return Point.Empty;
			Shape area = (Shape) roShape.Clone();
			ICollection intersectionPoints = area.getIntersectionPoints(generatedLine);
			return findClosestPointUtil(intersectionPoints, alterGuide);
		}
		
		private bool checkAttach() {
			LoggingCenter.appendToBuffer("~~~~[check attack]~~~~~", myLog);
			LoggingCenter.appendToBuffer("myEdge = ", myEdge, myLog);
			LoggingCenter.appendToBuffer("myStartGuide = ", myStartGuide, myLog);
			LoggingCenter.appendToBuffer("myEndGuide = ", myEndGuide, myLog);
			// A degenerate segment is judged only by whether its single point touches the area.
			if (myStartGuide.Equals(myEndGuide))
				return pointBelongsToArea(myStartArea, myStartGuide);
			
			double epsilonS;
			double length = GraphicalUtil.distance(myStartGuide, myEndGuide);
			// Epsilon is capped so the two probes sit about one pixel from the end guide on long
			// segments. Example: length 100 gives min(0.05, 0.01) = 0.01, one pixel beyond and one
			// before; length 10 gives 0.05, half a pixel, rounded into integer points.
			epsilonS = System.Math.Min(0.05, 1d / length);
			LoggingCenter.appendToBuffer("epsilonS = " + epsilonS, myLog);
			Point firstCheckPoint = GraphicalUtil.inPoint(myStartGuide, myEndGuide, 1 + epsilonS);
			LoggingCenter.appendToBuffer("firstCheckPoint = ", firstCheckPoint, myLog);
			Point secondCheckPoint = GraphicalUtil.inPoint(myStartGuide, myEndGuide, 1 - epsilonS);
			LoggingCenter.appendToBuffer("secondCheckPoint = ", secondCheckPoint, myLog);
			
			bool containsFirst = pointBelongsToArea(myStartArea, firstCheckPoint);
			LoggingCenter.appendToBuffer("firts is contained = " + containsFirst, myLog);
			bool containsSecond = pointBelongsToArea(myStartArea, secondCheckPoint);
			LoggingCenter.appendToBuffer("second is contained = " + containsSecond, myLog);
			// One probe inside and one outside means the shape's outline crosses the segment at
			// the attach.
			if (containsFirst ^ containsSecond)
				return true;
			
			// second check
			firstCheckPoint.X = firstCheckPoint.X + 1;
			// For a second try, the two probes are pushed one pixel further apart in X. Two more
			// probes come from swapping the first probe's X and Y offsets from the end guide: one
			// copy is shifted +1 in Y, and the other is negated and shifted -1.
			secondCheckPoint.X = secondCheckPoint.X - 1;
			
			containsFirst = pointBelongsToArea(myStartArea, firstCheckPoint);
			containsSecond = pointBelongsToArea(myStartArea, secondCheckPoint);
			Point bodyCheckPoint = new Point(myEndGuide.X + (firstCheckPoint.Y - myEndGuide.Y), myEndGuide.Y + (firstCheckPoint.X - myEndGuide.X) + 1);
			LoggingCenter.appendToBuffer("thirdCheckPoint = ", bodyCheckPoint, myLog);
			Point contourCheckPoint = new Point(myEndGuide.X - (firstCheckPoint.Y - myEndGuide.Y), myEndGuide.Y - (firstCheckPoint.X - myEndGuide.X) - 1);
			LoggingCenter.appendToBuffer("forthCheckPoint = ", contourCheckPoint, myLog);
			bool containsBody = pointBelongsToArea(myStartArea, bodyCheckPoint);
			LoggingCenter.appendToBuffer("third is contained = " + containsBody, myLog);
			bool containsContour = pointBelongsToArea(myStartArea, contourCheckPoint);
			LoggingCenter.appendToBuffer("fourth is contained = " + containsContour, myLog);
			// The attach counts when the four probes are mixed, with at least one inside the area
			// and at least one outside.
			bool buttonsAreContained = containsFirst || containsSecond || containsBody || containsContour;
			bool buttonsAreNotContained = !containsFirst || !containsSecond || !containsBody || !containsContour;
			return buttonsAreContained && buttonsAreNotContained;
		}
		
		/// <summary>
		/// Tests the 2x2 box that starts one pixel up and left of the point, so points within about
		/// a pixel of the outline count. Point.Empty, the (0, 0) point, is treated as absent and
		/// never belongs.
		/// </summary>
		protected internal virtual bool pointBelongsToArea(Shape area, System.Drawing.Point point) {
			if (area == null || point.IsEmpty)
				return false;
			return area.intersects(point.X - 1, point.Y - 1, 2, 2);
		}
		
		private Point getIntersection(bool startIsGuide) {
			// inus = true shrinks the band to lie inside the segment's ends instead of stretching
			// past them.
			Shape line = generateLineUtil(myStartGuide, myEndGuide, true);
			Shape area = (Shape) myStartArea.Clone();
			ICollection intersectionPoints = area.getIntersectionPoints(line);
			Point model = findClosestPointUtil(intersectionPoints, startIsGuide?myStartGuide:myEndGuide);
			// A crossing within 4 pixels of either segment end, in both X and Y, is discarded, so
			// only crossings inside the segment's span are reported.
			if (!model.IsEmpty) {
				if (pointsAreClose(myStartGuide, model)) {
					model = Point.Empty;
				}
				else if (pointsAreClose(myEndGuide, model)) {
					model = Point.Empty;
				}
			}
			return model;
		}
		
		/// <summary> This methods integrates two major abilites: 1) getting of Intersection coordinate, that
		/// is closest to the target pounts along  plane line 2) getting a point, that lies in the
		/// most distillated between neighbour agents.
		/// 
		/// 
		/// </summary>
		/// <param name="intersectionPoints">
		/// coordinates that lies beneath the target polygon (or shape), but
		/// are not integral part of the edge
		/// 
		/// </param>
		/// <param name="guide">
		/// a target point, that is used as the first point, that defined
		/// a searching direction in the first case, and final point in
		/// the second case
		/// </param>
		/// <returns> am empty value, if there is no such a point
		/// otherwise the first key point in the countour definition
		/// <p>
		/// </returns>
		public virtual Point findClosestPointUtil(ICollection intersectionPoints, System.Drawing.Point guide) {
			int maxDistance = System.Int32.MinValue;
			// Points are copied into a list so they can be read by index, in the collection's own
			// order.
			IList points = new ArrayList();
			foreach (object point in intersectionPoints) {
				points.Add(point);
			}
			
			// first getting of the closest points
			// the problem is simplified to path-search along straight lines
			PlaneLine currentProjection = new PlaneLine();
			int max = System.Int32.MinValue;
			Point nonUsePoint = Point.Empty;
			Point target = Point.Empty;
			// Finds the neighbouring pair, in collection order, with the largest distance
			// truncated to int; on a tie the first such pair is kept.
			for (int i = 0; i < points.Count - 1; i++) {
				Point first = (Point) points[i];
				Point second = (Point) points[i + 1];
				int distance = (int) GraphicalUtil.distance(first, second);
				if (distance > maxDistance) {
					maxDistance = distance;
					nonUsePoint = first;
					target = second;
				}
			}
			
			// result of the first step is perpendicular to on the segment determined by cross points of
			// line and shape/polygon
			PlaneLine generatrix = PlaneLine.getOrthogonalLineTo(nonUsePoint, target, guide, currentProjection);

			
			// second step processing
			// all target points are checked to belong to the same size of newly defined line
			
			double minDistance = System.Int32.MaxValue;
			// generatrix is the line through the guide orthogonal to that widest pair. A point on
			// the opposite side from the orientation fixed by the earlier points is skipped; a
			// zero sign leaves the orientation open for the next point. max (Int32.MinValue) marks
			// a key point that is still unset.
			Point first_key_edge_point = new Point(max, max);
			Point second_key_edge_point = new Point(max, max);
			double secondMinDistance = System.Int32.MaxValue;
             sbyte orientation = 0;
			for (int i = 0; i < points.Count; i++) {
				Point cur = (Point) points[i];
				if (generatrix != null) {
					sbyte sign = GraphicalUtil.sign(generatrix.getValue(cur));
					if (orientation == 0) {
						orientation = sign;
					}
					else if ((sign != 0) && orientation != sign) {
						continue;
					}
				} 
				// Tracks the nearest and second-nearest kept points to the guide; a new nearest
				// point moves the old nearest into second place.
				double distance = GraphicalUtil.distance(guide, cur);
				if (distance < minDistance) {
					secondMinDistance = minDistance;
					minDistance = distance;
					second_key_edge_point = new Point(first_key_edge_point.X, first_key_edge_point.Y);
					first_key_edge_point = new Point(cur.X, cur.Y);
				}
				else if (distance < secondMinDistance) {
					secondMinDistance = distance;
					second_key_edge_point = new Point(cur.X, cur.Y);
				}
			}
			// clear data
			points = null; // trash collection purposes only
			currentProjection = null; // trash collection purposes only
			generatrix = null; // trash collection purposes only
			
			// With two candidates the result is their integer midpoint, with one it is that point,
			// and with none it is Point.Empty. Example: guide (0, 50) with kept points (10, 40)
			// and (10, 62) gives (10, 51).
			if (second_key_edge_point.X != max) {
				first_key_edge_point.X = (first_key_edge_point.X + second_key_edge_point.X) / 2;
				first_key_edge_point.Y = (first_key_edge_point.Y + second_key_edge_point.Y) / 2;
			}

			return first_key_edge_point.X == max ? Point.Empty : first_key_edge_point;
		}
		
		protected internal virtual Shape generateLineUtil(System.Drawing.Point start, System.Drawing.Point end, bool inus) {
			Polygon generatedArea = new Polygon();
			int amendment = 1;
			double distance = GraphicalUtil.distance(start, end);
			// A length of 0.5 or less gives a 2x2 square around start.
			if (distance <= 0.5) {
				generatedArea.addPoint(start.X - amendment, start.Y - amendment);
				generatedArea.addPoint(start.X - amendment, start.Y + amendment);
				generatedArea.addPoint(start.X + amendment, start.Y + amendment);
				generatedArea.addPoint(start.X + amendment, start.Y - amendment);
			}
			else {
				double coeff;
				// The band reaches past each end, or falls short of it when inus is set, by coeff
				// of the length. That is 2 pixels for lengths of 20 or more and a tenth of the
				// length below that: distance 100 gives coeff 0.02, distance 10 gives 0.1.
				coeff = System.Math.Min(0.1, 2 * amendment / distance);
				Point extLeft = GraphicalUtil.inPoint(start, end, inus?coeff:- coeff);
				Point extRight = GraphicalUtil.inPoint(start, end, inus?1 - coeff:1 + coeff);
				// Lines with a vertical run of 2 pixels or more are widened by one pixel on each
				// side in X; flatter lines are widened in Y, so the band has width across the
				// line's main direction.
				if (System.Math.Abs(extLeft.Y - extRight.Y) >= 2) {
					generatedArea.addPoint(extLeft.X - amendment, extLeft.Y);
					generatedArea.addPoint(extLeft.X + amendment, extLeft.Y);
					generatedArea.addPoint(extRight.X + amendment, extRight.Y);
					generatedArea.addPoint(extRight.X - amendment, extRight.Y);
				}
				else {
					generatedArea.addPoint(extLeft.X, extLeft.Y - amendment);
					generatedArea.addPoint(extLeft.X, extLeft.Y + amendment);
					generatedArea.addPoint(extRight.X, extRight.Y + amendment);
					generatedArea.addPoint(extRight.X, extRight.Y - amendment);
				}
			}
			
			return LayoutAccess.LayoutFactoryManager.GraphElementFactory.createShape(generatedArea);
		}
		
		/// <summary>
		/// Points are close when both |dx| and |dy| are at most 4: (10, 10) and (14, 6) are close,
		/// while (10, 10) and (15, 10) are not.
		/// </summary>
		private bool pointsAreClose(System.Drawing.Point p1, System.Drawing.Point p2) {
			int xd = System.Math.Abs(p1.X - p2.X);
			int yd = System.Math.Abs(p1.Y - p2.Y);
			int minDelta = 4;
			return xd > minDelta?false:!(yd > minDelta);
		}
		
		protected internal virtual void  attach() {
			LoggingCenter.appendToBuffer("~~~~[attach]~~~~~", myLog);
			IList brothers = separateBrotherIncidences();
			bool bAttached = false;
			// With no brother edge between the same two ends, the attach comes from the first
			// approximation. Unless the two points already share an X or a Y, tryStraight then
			// tries to line them up.
			if (brothers.Count == 0) {
				LoggingCenter.appendToBuffer("the first among brothers.", myLog);
				firstApproximation();
                bAttached = isStraight(myStartAttach, myEndAttach);
                if (!bAttached)
                    bAttached = tryStraight();
			}
			else {
				LoggingCenter.appendToBuffer("not the first among brothers.", myLog);
				PlaneLine leftBrother = null;
				PlaneLine rightBrother = null;
				PlaneLine computer = new PlaneLine();
				// leftBrother and rightBrother end up as the lines of the outermost brothers. A
				// brother whose leftBottomAttach lies on the negative side of the current left
				// line replaces that line, and one on the positive side replaces the right line.
				for (int i = 0; i < brothers.Count; i++) {
					BrotherIncidence incidence = (BrotherIncidence) brothers[i];
					
					computer.setGeneratrixPoints(incidence.leftBottomAttach, incidence.rightTopAttach);
					if (leftBrother == null) {
						leftBrother = new PlaneLine();
						leftBrother.setGeneratrixPoints(incidence.leftBottomAttach, incidence.rightTopAttach);
					} 
					else if (leftBrother.getValue(incidence.leftBottomAttach) < 0) {
						leftBrother.setGeneratrixPoints(incidence.leftBottomAttach, incidence.rightTopAttach);
					}
					
					if (rightBrother == null) {
						rightBrother = new PlaneLine();
						rightBrother.setGeneratrixPoints(incidence.leftBottomAttach, incidence.rightTopAttach);
					} 
					else if (rightBrother.getValue(incidence.leftBottomAttach) > 0) {
						rightBrother.setGeneratrixPoints(incidence.leftBottomAttach, incidence.rightTopAttach);
					}
				}
				int distanceToMove = STEP_SIZE;
				LoggingCenter.appendToBuffer("left brother = ", leftBrother, myLog);
				LoggingCenter.appendToBuffer("right brother = ", rightBrother, myLog);
				// The edge is placed STEP_SIZE pixels beside the outermost brother, first beside
				// the left line with -6, then beside the right line with +6. If both tries fail,
				// the attach points stay unset (Point.Empty).
				bAttached = trySider(leftBrother, - distanceToMove);
				LoggingCenter.appendToBuffer("left sider succeed = " + bAttached, myLog);
				if (!bAttached) {
					bAttached = trySider(rightBrother, distanceToMove);
					LoggingCenter.appendToBuffer("right sider succeed = " + bAttached, myLog);
				}
			}
			LoggingCenter.appendToBuffer("startAttach [before ..] = ", myStartAttach, myLog);
			LoggingCenter.appendToBuffer("endAttach [before ..] = ", myEndAttach, myLog);
			LoggingCenter.appendToBuffer("....intersetion avoiding...", myLog);
			// Runs after the attach points exist, since both passes test the core segment between
			// them; the end pass sees any change the start pass made.
			avoidIntersections(true);
			avoidIntersections(false);
			LoggingCenter.appendToBuffer("startAttach [after ..] = ", myStartAttach, myLog);
			LoggingCenter.appendToBuffer("endAttach [after ..] = ", myEndAttach, myLog);
		}
		
		private void avoidIntersections(bool start)
		{
			IList incidences = start?myStartIncidences:myEndIncidences;
			if (incidences.Count == 0) return ;
			Point attach = start?myStartAttach:myEndAttach;
			Point maxDistanceAttach = System.Drawing.Point.Empty;
			double maxDistance = System.Double.MinValue;
			PlaneSegment core = new PlaneSegment();
			PlaneLine coreLine = new PlaneLine();
			// The core is the current start-to-end attach segment, kept both as a bounded segment
			// and as an infinite line.
			System.Drawing.Point coreStart = new System.Drawing.Point(myStartAttach.X, myStartAttach.Y);
			System.Drawing.Point coreEnd = new System.Drawing.Point(myEndAttach.X, myEndAttach.Y);
			core.setBoundPoints(coreStart, coreEnd);
			coreLine.setGeneratrixPoints(coreStart, coreEnd);
			PlaneSegment target = new PlaneSegment();
			LoggingCenter.appendToBuffer("------------avoid intersection----------", myLog);
			LoggingCenter.appendToBuffer("core = ", core, myLog);
			bool weNeedAmend = false;
			for (int i = 0; i < incidences.Count; i++)
			{
				Incidence incidence = (Incidence)incidences[i];
				LoggingCenter.appendToBuffer("cur incidence = ", incidence, myLog);
				target.setBoundPoints(incidence.targetSegment.OutPoint, incidence.targetSegment.InPoint);
				// Collinear overlapping segments are not candidates for a new attach; they only
				// set weNeedAmend, which triggers the sideways shift below.
				if (isEqualToSegment(core, target, coreLine))
				{
					weNeedAmend = true;
					LoggingCenter.appendToBuffer("is equal to core segment", myLog);
					continue;
				}
				// Among segments that cross the core away from its endpoints, the one whose attach
				// lies farthest from this end's attach is kept. Double.MinValue lets the first
				// crossing qualify.
				Point intersectionPoint = PlaneSegment.getIntersection(core, target);
				if (intersectionPoint.IsEmpty)
						continue;
					double distance = GraphicalUtil.distance(incidence.attach, attach);
				if (intersectionPoint.Equals(myStartAttach) || intersectionPoint.Equals(myEndAttach))
						continue;
				if (distance <= maxDistance)
						continue;
					
							maxDistanceAttach = incidence.attach;
							maxDistance = distance;
			}
			if (maxDistanceAttach.IsEmpty && !weNeedAmend)
				return ;
			
			// This end then uses the same attach point as the crossing edge, and no sideways shift
			// is tried.
			if (!maxDistanceAttach.IsEmpty)
			{
                attach.X = maxDistanceAttach.X;
                attach.Y = maxDistanceAttach.Y;
                if (start)
                    myStartAttach = attach;
                else
                    myEndAttach = attach;
				return ;
			}
			// When there is only an overlap, the core is moved 6 pixels to one side of its own
			// line, then to the other; if both tries fail, trySider leaves the attach points
			// unchanged.
			if (!trySider(coreLine, STEP_SIZE))
			{
				trySider(coreLine, - STEP_SIZE);
			}
		}
		
		private bool isEqualToSegment(PlaneSegment core, PlaneSegment target, PlaneLine coreLine)
		{
			// Both target ends must lie on the core line, checked with the value 2 passed as
			// direction.
			int direction = 2;
			if (!coreLine.pointBelongToLine(target.StartPoint, direction)
			|| !coreLine.pointBelongToLine(target.EndPoint, direction))
				return false;
			// The segments overlap if either target end falls within the core.
			if (PlaneSegment.pointBelongsToSegment(core.StartPoint, core.EndPoint, target.StartPoint, direction) ||
				PlaneSegment.pointBelongsToSegment(core.StartPoint, core.EndPoint, target.EndPoint, direction))
				return true;
			
			// Otherwise the target may still span the whole core. It does when its ends fall on
			// opposite sides of the perpendicular through the core's midpoint; equal signs,
			// including two zeros, mean no overlap.
			Point baseLineBS = GraphicalUtil.centerTo(core.StartPoint, core.EndPoint);
			PlaneLine orthoPerp = new PlaneLine();
			PlaneLine.getOrthogonalLineTo(coreLine.FirstGeneratrixPoint, coreLine.SecondGeneratrixPoint, baseLineBS, orthoPerp);
			double sphs = orthoPerp.getValue(target.StartPoint);
			double sphe = orthoPerp.getValue(target.EndPoint);
			return !(GraphicalUtil.sign(sphe) == GraphicalUtil.sign(sphs));
		}
		
		private bool trySider(PlaneLine guideLine, int distance)
		{
			LoggingCenter.appendToBuffer("~~~~~~~~[try sider]~~~~~", myLog);
			LoggingCenter.appendToBuffer("[in]guideLine = ", guideLine, myLog);
			LoggingCenter.appendToBuffer("[in]distance = " + distance, myLog);
			PlaneLine sider = getParallelLine(guideLine, distance);
			LoggingCenter.appendToBuffer("sider = ", sider, myLog);
			if (sider == null)
				return false;
			double siderLength = GraphicalUtil.distance(sider.FirstGeneratrixPoint, sider.SecondGeneratrixPoint);
            // Sider points less than 0.1 apart give no direction to extend along.
            if (siderLength < 0.1) return false;
            double approximationDiagonalLength = System.Math.Max(diagonal(true), diagonal(false));
			Point startLineGuide = GraphicalUtil.inPoint(sider.FirstGeneratrixPoint, sider.SecondGeneratrixPoint, - (approximationDiagonalLength / siderLength));
			LoggingCenter.appendToBuffer("startLineGuide = ", startLineGuide, myLog);
			Point endLineGuide = GraphicalUtil.inPoint(sider.FirstGeneratrixPoint, sider.SecondGeneratrixPoint, 1 + (approximationDiagonalLength / siderLength));
			LoggingCenter.appendToBuffer("endLineGuide = ", endLineGuide, myLog);
			
			Shape line = generateLineUtil(startLineGuide, endLineGuide, false);
			// When the two rectangles overlap, both shapes take the crossing nearest endLineGuide;
			// otherwise each takes the crossing nearest the other end's guide. An edge end keeps
			// its guide.
			bool innerEdge = myStartApproximation.IntersectsWith(myEndApproximation);
			LoggingCenter.appendToBuffer("edge is inner = " + innerEdge, myLog);
			Point newStartAttach = isDummy(myStartApproximation)?myStartGuide:getIntersection(myStartArea, line, innerEdge?endLineGuide:myEndGuide);
			LoggingCenter.appendToBuffer("newStartAttach = " , newStartAttach, myLog);
			if (newStartAttach.IsEmpty)
				return false;
			Point newEndAttach = isDummy(myEndApproximation)?myEndGuide:getIntersection(myEndArea, line, innerEdge?endLineGuide:myStartGuide);
			LoggingCenter.appendToBuffer("newEndAttach = " , newEndAttach, myLog);
			if (newEndAttach.IsEmpty)
				return false;
			// The fields change only when both ends found a crossing.
			myStartAttach = newStartAttach;
			myEndAttach = newEndAttach;
			return true;
		}
		
		/// <summary>
		/// Diagonal length of the start or end approximation; for example 30x40 gives 50, and an
		/// edge end gives 0.
		/// </summary>
		private double diagonal(bool start) {
			Rectangle diag = start?myStartApproximation:myEndApproximation;
			return GraphicalUtil.distance(diag.X, diag.Y, diag.X + diag.Width, diag.Y + diag.Height);
		}
		private PlaneLine getParallelLine(PlaneLine guideLine, int distance)
		{
		    System.Drawing.Point fstSolutionPoint = guideLine.FirstGeneratrixPoint;
			
			// the lines are paralleled and both cross to a point, that is constituted with intersection
			// of two straith-lines that possess a common point. The coefficients are obtained using
			// linear equation solver in the formi
			// (b2 * x0 - b1 * y0 ) * X + ( c1 * b2 - b1 * c2 ) = b2 * (x0 - d)
			// ( c1 * b2 - b1 * c2 ) + (a1 * c2 - c1 * a2) * Y = c2 * d / sin(p)
			// 
			// where 'd' - distance to move
			// other symbols are coefficients of the paralleled lines
			double deal_with_null=0.05;
			
			// amend adds 2 more pixels in the offset's direction, but only in the two near-axis
			// cases.
			int amend = 2 * GraphicalUtil.sign(distance);
			System.Drawing.Point TheSecondSolutionPoint = System.Drawing.Point.Empty;
			double cosPhi = guideLine.cosPHY();
			double sinPhi = guideLine.sinPHY();
			if (System.Math.Abs(cosPhi) < deal_with_null) {
				TheSecondSolutionPoint = new System.Drawing.Point(fstSolutionPoint.X, fstSolutionPoint.Y + distance + amend);
			}
			else if (System.Math.Abs(sinPhi) < deal_with_null) {
				TheSecondSolutionPoint = new System.Drawing.Point(fstSolutionPoint.X + distance + amend, fstSolutionPoint.Y);
			}
			else {
				// In the general case the second point keeps the first point's X and lies on the
				// guide line moved by distance along X. With a, b and c as the line's X, Y and
				// free coefficients, a(x0 − d) + b·y + c = 0 gives y = (d·a − a·x0 − c)/b,
				// truncated to int.
				TheSecondSolutionPoint = new System.Drawing.Point(fstSolutionPoint.X, (int) (((double) distance * guideLine.getXCoeff() - guideLine.getXCoeff() * fstSolutionPoint.X - guideLine.getFreeTerm()) / guideLine.getYCoeff()));
			}
			return guideLine.getParallelLineTo(TheSecondSolutionPoint, new PlaneLine());
		}
		
		
		
		private IList separateBrotherIncidences()
		{
			Graph parentGraph = myEdge.ParentGraph;
			GraphElementId sG = myEdge.getStart().Id;
			// Edges incident to the start are kept when their other end is this edge's end.
			// BrotherIncidence.init then keeps only those with one core segment and both ends set.
			IList incident = parentGraph.getIncidentEdges(sG);
			if (CollectionUtil.listIsEmpty(incident))
				return CollectionUtil.EMPTY_LIST;
			incident.Remove(myEdge);
			GraphElementId eG = myEdge.getEnd().Id;
			
			IList incidences = null;
			int size = incident.Count;
			for (int i = 0; i < size; i++)
			{
				Edge curEdge = (Edge) incident[i];
				if (curEdge.getAnotherEndPoint(sG).Id.Equals(eG))
				{
					BrotherIncidence incidence = new BrotherIncidence();
					if (incidence.init(curEdge))
					{
						if (incidences == null)
						{
							incidences = new ArrayList();
						}
						incidences.Add(incidence);
					}
				}
			}
			// The shared empty list stands for no brothers.
			return incidences ?? CollectionUtil.EMPTY_LIST;
			}
		
		/// <summary>
		/// Attach points that already share an X or a Y are treated as straight; an unset point
		/// never counts.
		/// </summary>
		private bool isStraight(Point first, Point second)
		{
			if (first.IsEmpty || second.IsEmpty)
				return false;
			return (first.X == second.X) || (first.Y == second.Y);
		}
		private bool tryStraight()
		{
			LoggingCenter.appendToBuffer("~~~~[tryStraight]~~~~~", myLog);
			// Overlap of the two rectangles' X ranges and of their Y ranges; the code treats null
			// as no overlap.
			LineSegment xIntersection = LineSegment.getIntersectionTo(myStartApproximation.X, myStartApproximation.X + myStartApproximation.Width, myEndApproximation.X, myEndApproximation.X + myEndApproximation.Width, new LineSegment());
			LoggingCenter.appendToBuffer("xIntersection = ", xIntersection, myLog);
			LineSegment yIntersection = LineSegment.getIntersectionTo(myStartApproximation.Y, myStartApproximation.Y + myStartApproximation.Height, myEndApproximation.Y, myEndApproximation.Y + myEndApproximation.Height, new LineSegment());
			LoggingCenter.appendToBuffer("yIntersection = ", yIntersection, myLog);
			if (xIntersection == null && yIntersection == null)
			{
				return false;
			}
			bool BothCoordinatesIntersect = (xIntersection != null) && (yIntersection != null);
            bool existShapeOnIntersection = BothCoordinatesIntersect && (myStartArea == null || myStartArea.intersects((int)xIntersection.Min, (int)yIntersection.Min, (int)xIntersection.Length, (int)yIntersection.Length)) && (myEndArea == null || myEndArea.intersects((int)xIntersection.Min, (int)yIntersection.Min, (int)xIntersection.Length, (int)yIntersection.Length));
            // With an X overlap, its center becomes the shared coordinate of both guides;
            // otherwise the Y overlap's center is used, and horizontal tells setPointCoordinate
            // which coordinate to set. Example: X ranges [0, 100] and [60, 200] overlap in [60,
            // 100], so coord is 80.
            bool horizontal = xIntersection != null;
			
			LineSegment lineToMove = xIntersection ?? yIntersection;
			LoggingCenter.appendToBuffer("gist = ", lineToMove, myLog);
			int coord = (int) lineToMove.Center;
			System.Drawing.Point startGuide = new Point(myStartAttach.X, myStartAttach.Y);
			System.Drawing.Point endGuide = new Point(myEndAttach.X, myEndAttach.Y);
			LoggingCenter.appendToBuffer("startGuide [ini] = ", startGuide, myLog);
			LoggingCenter.appendToBuffer("endGuide [ini] = ", endGuide, myLog);

            BoxInfo.setPointCoordinate(ref endGuide, coord, horizontal);
            BoxInfo.setPointCoordinate(ref startGuide, coord, horizontal);
			LoggingCenter.appendToBuffer("startGuide = ", startGuide, myLog);
			LoggingCenter.appendToBuffer("endGuide = ", endGuide, myLog);
			
			// adding of proximity
			bool startIsSmall = isSmallEnoughAndSquarelike(true);
			// An end whose vertex has flag 8 goes back to its original guide, so only the other
			// end stays on the shared coordinate.
			bool endIsSmall = isSmallEnoughAndSquarelike(false);
			LoggingCenter.appendToBuffer("start is small = " + startIsSmall, myLog);
			LoggingCenter.appendToBuffer("end is small = " + endIsSmall, myLog);

            double guideLength = GraphicalUtil.distance(startGuide, endGuide);
            // The length is measured before that reset; guides less than 0.1 apart give no
            // direction.
            if (guideLength < 0.1) return false;
            double approximationDiagonalLength = System.Math.Max(diagonal(true), diagonal(false));
			if (startIsSmall)
			{
                startGuide = new System.Drawing.Point(myStartGuide.X, myStartGuide.Y);
			}
			if (endIsSmall)
			{
                endGuide = new System.Drawing.Point(myEndGuide.X, myEndGuide.Y);
			}
			// The line is extended by the larger diagonal past both guides, as in trySider, so it
			// crosses both shapes.
			Point correctedStartGuide = GraphicalUtil.inPoint(startGuide, endGuide, - approximationDiagonalLength / guideLength);
			Point correctedEndGuide = GraphicalUtil.inPoint(startGuide, endGuide, 1 + approximationDiagonalLength / guideLength);
			LoggingCenter.appendToBuffer("correctedStartGuide = ", correctedStartGuide, myLog);
			LoggingCenter.appendToBuffer("correctedEndGuide = ", correctedEndGuide, myLog);
			Shape line = generateLineUtil(correctedStartGuide, correctedEndGuide, false);
			Point newStartAttach = Point.Empty;
			// An edge end keeps its guide; a vertex end takes the band's crossing with its shape
			// nearest correctedEndGuide.
			if (isDummy(myStartApproximation))
				newStartAttach = myStartGuide;
			else
                newStartAttach = getIntersection(myStartArea, line, correctedEndGuide);
			LoggingCenter.appendToBuffer("startAttach = ", newStartAttach, myLog);
			if (newStartAttach.IsEmpty)
				return false;
			Point newEndAttach = Point.Empty;
			// The end shape's reference is correctedEndGuide only when both ranges overlap and
			// each present area touches the overlap rectangle; otherwise it is
			// correctedStartGuide.
			if (isDummy(myEndApproximation))
				newEndAttach = myEndGuide;
			else
                newEndAttach = getIntersection(myEndArea, line, existShapeOnIntersection ? correctedEndGuide : correctedStartGuide);
			LoggingCenter.appendToBuffer("endAttach = ", newEndAttach, myLog);
			if (newEndAttach.IsEmpty)
				return false;
			// The fields change only when both crossings exist.
			myStartAttach = new Point(newStartAttach.X, newStartAttach.Y);
			myEndAttach = new Point(newEndAttach.X, newEndAttach.Y);
			return true;
		}
        protected internal virtual bool isDummy(Rectangle approximation)
        {
            // Zero-size rectangles mark edge ends; doInitActions builds them at the guide.
            return approximation.Width == 0 && approximation.Height == 0;
        }
        /// <summary> Checks, whether an area (that contains given edges) of specified vertice is small
        /// enough, and the vertex itself is square enough.
        /// </summary>
        /// <param name="start">
        /// </param>
        /// <returns>
        /// </returns>
        private bool isSmallEnoughAndSquarelike(bool start)
        {
            // An edge end never counts; a vertex end counts when its descriptor has flag 8.
            Vertex vertex = (Vertex) (start?myEdge.startIsVertex()?myEdge.getStart():null:myEdge.endIsVertex()?myEdge.getEnd():null);
            return vertex != null && vertex.getDescriptor().Constraints.getBoolConstraint(8);
        }
        
        private void separateNonBrotherIncidences(Graph parentGraph, bool start)
		{
			GraphElement curGuide = start?myEdge.getStart():myEdge.getEnd();
			GraphElementId curGuideId = curGuide.Id;
			GraphElementId exGuideId = (start?myEdge.getEnd():myEdge.getStart()).Id;
			IList incident = parentGraph.getIncidentEdges(curGuideId);
			// The edge itself is removed from its own incidence list.
			incident.Remove(myEdge);
			if (CollectionUtil.listIsEmpty(incident))
			{
				if (start)
				{
					myStartIncidences = CollectionUtil.EMPTY_LIST;
				}
				else
				{
					myEndIncidences = CollectionUtil.EMPTY_LIST;
				}
				return ;
			}
			IList incidences = null;
			int size = incident.Count;
			for (int i = 0; i < size; i++)
			{
				Edge curEdge = (Edge) incident[i];
				// Loops are skipped, and so are brothers (edges to this edge's other end), which
				// separateBrotherIncidences handles.
				if (curEdge.Loop || curEdge.getAnotherEndPoint(curGuideId).Id.Equals(exGuideId))
					continue;
				
				Incidence incidence = new Incidence();
				// Keeps the edge only when its attach at this end is on a vertex and passes
				// checkAttach.
				if (incidence.init(curEdge, curGuide))
				{
					if (incidences == null)
					{
						incidences = new ArrayList();
					}
					incidences.Add(incidence);
				}
			}
			incidences = incidences == null?CollectionUtil.EMPTY_LIST:incidences;
			if (start)
			{
				myStartIncidences = incidences;
				return ;
			}
			myEndIncidences = incidences;
		}
		
		/// <summary>
		/// Leaves myLog and the coverage checker in place and returns every other per-call field to
		/// empty, so the next call starts without the last edge's data.
		/// </summary>
		protected internal virtual void  clear() {
			myEdge = null;
			myStartGuide = Point.Empty;
			myEndGuide = Point.Empty;
			myStartArea = null;
			myEndArea = null;
			myStartApproximation = Rectangle.Empty;
			myEndApproximation = Rectangle.Empty;
			myStartIncidences = null;
			myEndIncidences = null;
			myStartAttach = Point.Empty;
			myEndAttach = Point.Empty;
		}
		
		/// <summary>
		/// Walks core segments in steps of this class's own STEP_SIZE of 10 pixels and records in
		/// myResult whether every sampled point touched the check area.
		/// </summary>
		public class CoverageChecker:EdgeSegmentActor {
			protected internal const int STEP_SIZE = 10;
			
			private Shape myCheckArea = null;
			private MutableBoolean myResult = new MutableBoolean();
			private PlaneSegmentStepper myStepper = new PlaneSegmentStepper();
            private CompoundLinearEdgeAttacher enclosingInstance;

            public CoverageChecker(CompoundLinearEdgeAttacher enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }
            public override System.Object Result
			{
				get
				{
					LoggingCenter.appendToBuffer("\n", enclosingInstance.myLog);
					return myResult;
				}
				
			}
			public override void  init(System.Object[] initObjects)
			{
				// Each init starts with a true result; a single sample outside the area turns it
				// false for the rest of the run.
				myResult.Value = true;
				myCheckArea = (Shape)initObjects[0];
				LoggingCenter.appendToBuffer("\n\t\t[ coverage checker]~~~~", enclosingInstance.myLog);
				LoggingCenter.appendToBuffer("\t\t[in] myCkeckArea = ", ShapePrinter.Printer.print(myCheckArea), enclosingInstance.myLog);
			}
			public override bool checkCondition(EdgeSegment segment)
			{
				// checkCondition is false for a null segment, a missing area, or once a miss has
				// been recorded.
				return segment != null && myCheckArea != null && myResult.Value;
			}
			public override void  doAction(IEnumerator trackedSegmentsIterator, EdgeSegment curSegment)
			{
				EdgeSegmentLine segment = (EdgeSegmentLine) curSegment;
				LoggingCenter.appendToBuffer("\t\t\t cur segment = ", segment, enclosingInstance.myLog);
				// Samples run from OutPoint to InPoint; the first sample outside the area ends
				// this segment's loop.
				myStepper.reset(segment.OutPoint, segment.InPoint, STEP_SIZE);
				while (myStepper.MoveNext())
				{
					Point check = (Point) myStepper.Current;
					LoggingCenter.appendToBuffer("\t\t\tpoint ot check = ", check, enclosingInstance.myLog);
					if (!enclosingInstance.pointBelongsToArea(myCheckArea, check))
					{
						LoggingCenter.appendToBuffer("\t\t\tconteins = false", enclosingInstance.myLog);
						myResult.Value = false;
						break;
					}
					LoggingCenter.appendToBuffer("\t\t\tconteins = true", enclosingInstance.myLog);
				}
			}
		}
		
		/// <summary>
		/// Attach point and touching core segment of another edge at the same end, used by
		/// avoidIntersections.
		/// </summary>
		private class Incidence {
			public System.Drawing.Point attach;
			public EdgeSegmentLine targetSegment;
			
			public virtual void  clear() {
				attach = Point.Empty;
			}
			
			public virtual bool init(Edge edge, GraphElement guide) {
				// Only an end that is a vertex is checked; start tells which end of the other edge
				// touches the guide.
				bool start = edge.startsWith(guide.Id);
				if (start && !edge.startIsVertex() || !start && !edge.endIsVertex())
					return false;
                // this edge shall have another attacher, because a new edge should not be placed inside the
                // brother selection area
                CompoundLinearEdgeAttacher attacher = AttacherOnDuty;
				bool checkResult = attacher.checkAttach(edge, start);
				if (!checkResult)
					return false;
				// For the start end the attach is the first core segment's OutPoint, and for the
				// end it is the last core segment's InPoint; a missing or empty point rejects the
				// edge.
				targetSegment = start?edge.Body.FirstCoreSegment:edge.Body.LastCoreSegment;
				if (targetSegment == null)
					return false;
				attach = start?targetSegment.OutPoint:targetSegment.InPoint;
				return !attach.IsEmpty;
			}
			
			public override System.String ToString() {
				return "non-broth[at.p.=" + (!attach.IsEmpty?"(" + attach.X + ", " + attach.Y + ")":"nl") + "),seg=" + targetSegment + "]";
			}
		}
		
		private class BrotherIncidence
		{
			public System.Drawing.Point leftBottomAttach;
			public System.Drawing.Point rightTopAttach;
			
			public virtual bool init(Edge edge)
			{
				// Only brothers with a single core segment are used, since attach() builds lines
				// from that segment's two ends.
				int size = edge.Body.CoreSegmentsAmount;
				if (size != 1){
			    	return false;
			    }
				EdgeSegmentLine segment = edge.Body.FirstCoreSegment;
				leftBottomAttach = segment.OutPoint;
				rightTopAttach = segment.InPoint;
				if (leftBottomAttach.IsEmpty || rightTopAttach.IsEmpty)
					return false;
				// The endpoints are ordered so leftBottomAttach has the larger Y, or the smaller X
				// when the Ys are equal. Example: (5, 10) and (3, 40) swap to leftBottom (3, 40)
				// and rightTop (5, 10).
				if (leftBottomAttach.Y < rightTopAttach.Y || leftBottomAttach.Y == rightTopAttach.Y && leftBottomAttach.X > rightTopAttach.X)
				{
					Point swap = leftBottomAttach;
					leftBottomAttach = rightTopAttach;
					rightTopAttach = swap;
				}
				return true;
			}
			
			public virtual void  clear()
			{
				leftBottomAttach = Point.Empty;
				rightTopAttach = Point.Empty;
			}
			
			public override System.String ToString()
			{
				return "brother (st = " + leftBottomAttach + ", end = " + rightTopAttach + ")";
			}
		}
	}
}
