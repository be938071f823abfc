/*
 * Builds and maintains the orthogonal route of an edge that leaves its start vertex and comes back
 * to it. The default route is five points near the vertex's right-bottom corner. Attach points are
 * moved along the vertex sides, a square whose side grows by LOOP_EDGE_SIDE is laid past the
 * corner, and each candidate is checked by routing two dummy edges in a shared scratch graph.
 * Updates keep the first run of core segments that stays clear of the vertex, pad and reattach its
 * ends, reduce it and restore the saved template. A static helper shifts a loop when its vertex is
 * resized, by how far the sides its ends touch have moved.
 */
using System;
using System.Collections;
using System.Drawing;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
    using com.tormera.modules.nlayout;
    using Graph = com.tormera.modules.nlayout.graph.Graph;
    using EdgeSegmentLine = com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine;
    using Edge = com.tormera.modules.nlayout.graph.Edge;
    using Vertex = com.tormera.modules.nlayout.graph.Vertex;
    public class LoopBody : SimpleEdgeBodyImpl
    {
        /// <summary>
        /// Scratch graph shared by every LoopBody, created on first use with an id generator from
        /// the identification factory; validateAttempt adds dummy vertices and an edge to it and
        /// deletes them again before returning.
        /// </summary>
        private com.tormera.modules.nlayout.graph.Graph DummyGraph
        {
            get
            {
                if (ourDummyGraph == null)
                {
                    com.tormera.modules.nlayout.identification.IdGenerator tmpIdGen = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
                    ourDummyGraph = new GraphImpl(tmpIdGen.WhiteId);
                    ourDummyGraph.IdGenerator = tmpIdGen;
                }
                return ourDummyGraph;
            }
        }
        
        /// <summary>
        /// Added to the larger corner-to-attach-point offset, so the loop always reaches at least
        /// this far past the vertex's corner.
        /// </summary>
        private const int LOOP_EDGE_SIDE = 25;
        
        private static com.tormera.modules.nlayout.graph.Graph ourDummyGraph = null;
        
        public LoopBody(com.tormera.modules.nlayout.graph.Edge parentEdge, ArrayList bodyStructure)
            : base(parentEdge, bodyStructure)
        {
            return ;
        }
        
        /// <summary>
        /// The first reset(null) empties the body, so building the new body never sees the old
        /// segments.
        /// </summary>
        protected internal override void  calculateDefaultBodyQuietly()
        {
            reset(null);
            reset(calculateDefaultBodyForLoop());
            return ;
        }
        
        /// <summary>
        /// Both ends belong to the same vertex, so the flag is ignored and the whole loop is
        /// refreshed.
        /// </summary>
        public override void  updateOneEndQuietly(bool updateStart)
        {
            updateLoop();
            return ;
        }
        
        /// <summary>
        /// Returns four segments joining five points: point 0 is where the loop leaves the vertex,
        /// points 1 to 3 lie outside the corner, and point 4 is where it returns. The points are
        /// improved by alternating tryCalculateDeafultBodyForLoop and validateAttempt.
        /// </summary>
        private IList calculateDefaultBodyForLoop()
        {
            Vertex incVertex = (Vertex) myParentEdge.getStart();

            com.tormera.modules.nlayout.graph.VertexDescriptor incDescriptor = incVertex.getDescriptor();

            String s = null;

            // All log text collects in this buffer and is written once, in the finally block, even
            // if the calculation throws.
            System.Text.StringBuilder logHolder = LoggingCenter.createBuffer(LoggingCenter.LoopBodyLogger, 0);

            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "calculate deafult body for loop edge", logHolder);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, logHolder);


            IList defaultBody = new ArrayList();
            
            //calculate correct bounds for the incident vertex (it could be a compound vertex)
            Rectangle bounds = Rectangle.Empty;

            Point rbCorner = Point.Empty;

            // For a compound vertex the bounds come from its area, because its descriptor position
            // and size may not cover its content.
            if (incDescriptor.Compound)
            {
                Rectangle areaBounds = incDescriptor.Area.getBounds();

                bounds = new Rectangle(areaBounds.X, areaBounds.Y, areaBounds.Width, areaBounds.Height);

            }
            else
                bounds = new Rectangle(incDescriptor.X, incDescriptor.Y, incDescriptor.Width, incDescriptor.Height);

            
            // Right-bottom corner: for bounds (10, 20, 100, 60) it is (110, 80).
            rbCorner = new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height);
            LoggingCenter.appendToBuffer("rb-corner = ", rbCorner, logHolder);

            //how far can the attach points of the edge go from the vertex's corner 
            //if there is a more appropriate free location on the same side at this distance

            //required distances for high and width
            double reqDfraction = 0.03;

	        int minReqFreeBorderSpace = 16;
	        
            Point requiredDistances = Point.Empty;



            // Example: a width of 1000 gives max(30, 16) = 30, while a width of 200 gives max(6,
            // 16) = 16, so small vertices still get 16 units.
            requiredDistances =
                    new Point(Math.Max((int) (bounds.Width * reqDfraction), minReqFreeBorderSpace),
                              Math.Max((int) (bounds.Height * reqDfraction), minReqFreeBorderSpace));
            
            LoggingCenter.appendToBuffer("requiredDistances = ", requiredDistances, logHolder);




            // Start and end both begin at the corner; points 1 to 3 are set by the first
            // successful try.
            Point[] fivePoint = new Point[5];

            for (int i = 0; i < fivePoint.Length; i++)
            {
                fivePoint[i] = Point.Empty;
            }

            try
            {
                fivePoint[0] = new Point(rbCorner.X, rbCorner.Y);
                fivePoint[4] = new Point(rbCorner.X, rbCorner.Y);
                
                s = "protoChanged = ";

                bool protoChanged = true;
 
                bool attemptIsQuiteCorrect = false;

                // Stops when a try can no longer move an attach point, or right after a validation
                // succeeds, because the next pass then evaluates protoChanged as false without
                // calling the try.
                while(protoChanged)
                {
                    // The && short-circuits, so a validated attempt is never recalculated.
                    protoChanged =
                            (!(attemptIsQuiteCorrect))
                            && tryCalculateDeafultBodyForLoop(ref fivePoint, incVertex, bounds, rbCorner,
                                                              requiredDistances);
                    
                    LoggingCenter.appendToBuffer(s + protoChanged, logHolder);
                    
                    if (protoChanged == false)
                        break;
                    
                    // On success this also replaces points 0 and 4 with the points where the dummy
                    // edges enter the vertex; on failure the moved points from the try seed the
                    // next pass.
                    attemptIsQuiteCorrect = validateAttempt(ref fivePoint, incVertex);
                    
                    LoggingCenter.appendToBuffer("->attamptIsQuiteCorrect = " + attemptIsQuiteCorrect, logHolder);
                }
            
                // If the first try already fails, all five points are still the corner, so the
                // body holds four zero-length segments.
                fill(fivePoint, defaultBody);
            }
            finally
            {
                // The points are cleared only after fill has copied them into segments.
                rbCorner = Point.Empty;

                requiredDistances = Point.Empty;

                for (int i = 0; i < fivePoint.Length; i++)
                {
                    fivePoint[i] = Point.Empty;
                }

                LoggingCenter.appendToBuffer("->defaultBody = ", defaultBody, logHolder);

                LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, logHolder);

                LoggingCenter.LoopBodyLogger.log(0, LoggingCenter.clearBuffer(logHolder));
            }
            
            return defaultBody;
        }
        
        /// <summary>
        /// Joins neighbouring points, so n points give n - 1 segments.
        /// </summary>
        private void  fill(Point[] proto, IList body)
        {
            for (int i = 0; i < proto.Length - 1; i++)
            {
                body.Add(new EdgeSegmentLineImpl(proto[i], proto[i + 1]));
            }
        }

        
        /// <summary>
        /// Moves the start point along the vertex side by its Y and the end point by its X, then
        /// lays out a square outside the corner. Returns false only when neither point moved, which
        /// is what ends the loop in the caller.
        /// </summary>
        private bool tryCalculateDeafultBodyForLoop(ref Point[] fivePoint, Vertex incVertex, Rectangle bounds, Point rbCorner, Point reqDists)
        {
            Point outPoint = fivePoint[0];
            Point inPoint = fivePoint[4];

            //static versions of loop at the corner - a surely bad attempts

	        Point sideOutPoint = OrthogonalEdgeRepresentationUtil.getNextFreeAttachPoint(incVertex, bounds, outPoint.Y, 14, reqDists.Y, false);
	
	        Point sideInPoint = OrthogonalEdgeRepresentationUtil.getNextFreeAttachPoint(incVertex, bounds, inPoint.X, 16, reqDists.X, false);
	
	
	        // No progress on either axis means a further try would give the same shape.
	        if (sideOutPoint.Y == outPoint.Y && sideInPoint.X == inPoint.X)
	        {
                return false;
	        }

            // Example: corner (100, 80), sideOutPoint (100, 60), sideInPoint (85, 80) give max(20,
            // 15) + 25 = 45.
            int requiredLoopSide = Math.Max(rbCorner.Y - sideOutPoint.Y, rbCorner.X - sideInPoint.X) + LOOP_EDGE_SIDE;
	
	        // Continuing the example: points are (100, 60), (145, 60), (145, 125), (85, 125), (85,
	        // 80), forming right, down, left and up legs.
	        fivePoint[0] = new Point(sideOutPoint.X, sideOutPoint.Y);
            fivePoint[4] = new Point(sideInPoint.X, sideInPoint.Y);

	        fivePoint[1] = new Point(sideOutPoint.X + requiredLoopSide, sideOutPoint.Y);
	        fivePoint[3] = new Point(sideInPoint.X, sideInPoint.Y + requiredLoopSide);

	        fivePoint[2] = new Point(fivePoint[1].X, fivePoint[3].Y);
	        return true;
        }

        
        /// <summary>
        /// an existense of acceptable candidate suppose that at least one attachpoint
        /// does not lie on a side, which is perpendicular to the axis containing the respected 
        /// attachpoint; there could be an intersection of dummy cross at the case of an 
        /// inner loop for a a small vertex
        /// </summary>
        private bool validateAttempt(ref Point[] fivePoints, Vertex incVertex)
        {
	        // Routes a dummy edge from each outer point (1 and 3) to a copy of the vertex and
	        // rejects the attempt when the two first segments intersect.
	        Graph dummy = DummyGraph;

            // A copy is used so that the real vertex and graph are never changed.
            Vertex vertex = new VertexImpl(null);

            vertex.getDescriptor().readFrom(incVertex.getDescriptor());

            // Constraint 8 is cleared on the copy only, before the dummy edge is routed to it.
            vertex.getDescriptor().Constraints.setConstraint(8, false);

            dummy.addDummyVertex(vertex);

            Vertex attPointVertex = new VertexImpl(null);

            // A zero-size vertex stands at the outer point, so the edge's default body starts
            // exactly there.
            attPointVertex.getDescriptor().setPosition(fivePoints[1]);

            attPointVertex.getDescriptor().setSize(0, 0);

            dummy.addDummyVertex(attPointVertex);

            com.tormera.modules.nlayout.graph.Edge proto = new EdgeImpl(null, attPointVertex, vertex, null, null);

            dummy.addDummyEdge(proto);

            proto.calculateDefaultBody();
            
            EdgeSegmentLine s1 = proto.Body.FirstCoreSegment;
	
	        // The same edge is reused for point 3; resetting the body first makes the second
	        // calculation start empty.
	        attPointVertex.getDescriptor().setPosition(fivePoints[3]);

            proto.Body.reset(null);

            proto.calculateDefaultBody();

            EdgeSegmentLine s2 = proto.Body.FirstCoreSegment;
            
            // Both dummies are removed before the geometry test, so the shared graph is empty
            // again even when false is returned.
            dummy.deleteStar(attPointVertex.Id, null);

	        dummy.deleteStar(vertex.Id, null);
            
            com.tormera.modules.nlayout.geometry.PlaneSegment ps1 = new com.tormera.modules.nlayout.geometry.PlaneSegment();

            ps1.setBoundPoints(s1.OutPoint, s1.InPoint);
            
            com.tormera.modules.nlayout.geometry.PlaneSegment ps2 = new com.tormera.modules.nlayout.geometry.PlaneSegment();

            ps2.setBoundPoints(s2.OutPoint, s2.InPoint);
            
            // An empty point means no intersection was found.
            Point intersection = com.tormera.modules.nlayout.geometry.PlaneSegment.getIntersection(ps1, ps2);
            
            ps1 = null;
            
            ps2 = null;
	
            if (!intersection.IsEmpty)
            {
		        return false;
	        }
	
            //Take InPoints for desired 1-st and the last core segments
	        fivePoints[0] = s1.InPoint;
	        // The InPoints are where each dummy route reaches the vertex, so they become the
	        // loop's real start and end.
	        fivePoints[4] = s2.InPoint;
	        return true;
        }
        
        private void  updateLoop()
        {
	        // Too few core segments, or constraint 128 on the edge, makes the loop be rebuilt from
	        // scratch.
	        if (CoreSegmentsAmount <= 1 || myParentEdge.getDescriptor().Constraints.getBoolConstraint(128))
		        calculateDefaultBody();
	        else
	        {
                // Current bounds of the start vertex; segments that touch it are dropped.
                Rectangle shape = myParentEdge.getStart().getBoundsTo(Rectangle.Empty);


                
		        com.tormera.modules.nlayout.graph.edge.SimpleEdgeBody body = myParentEdge.Body;

                // Saved before the body is changed, so completeBody can restore it at the end.
                IList oldTemplate = body.getTemplateTo(new ArrayList());

                body.separateSceleton();




                ArrayList free = new ArrayList();
		        
                ArrayList accepted = new ArrayList();

                // Assumes at least two core segments, which the check above ensures.
                accepted.AddRange(body.coreSegments());
                

                // If the first segment starts inside the vertex, it is skipped as the route
                // leaving the shape.
                Point possibleRoutingPoint = ((EdgeSegmentLine) accepted[0]).OutPoint;

                //true means that we have to review this edge further
                bool reviewEdge = !(possibleRoutingPoint.IsEmpty) && shape.Contains(possibleRoutingPoint);
                
                bool wasFree = false;

                // Collects the first run of neighbouring segments that stay clear of the shape;
                // the first blocked segment after that run ends the scan.
                for (int i = 0; i < accepted.Count; i++)
                {
                    EdgeSegmentLine line = (EdgeSegmentLine) accepted[i];
                    // Invalid lines are skipped before the try, so they leave reviewEdge
                    // unchanged.
                    if (!(line.Valid))
                        continue ;

                    Point po = line.OutPoint;

                    Point pi = line.InPoint;

                    bool piInside = shape.Contains(pi);

                    try
                    {
                        //true means the edge could cross the shape
                        bool axisXIntersection = line.Vertical 
                            && (shape.Y - po.Y) * (shape.Y + shape.Height - pi.Y) < 0
                            && po.X >= shape.X && !(po.X > shape.X + shape.Width);

                        // Same test with axes swapped: a horizontal line whose X values straddle
                        // the shape's span while its Y lies within the shape's height.
                        bool axisYIntersection = line.Horizontal 
                            && (shape.X - po.X) * (shape.X + shape.Width - pi.X) < 0
                            && po.Y >= shape.Y && !(po.Y > shape.Y + shape.Height);

                        // The product checks above are negative only when the two factors differ
                        // in sign.
                        if (piInside || reviewEdge || axisXIntersection || axisYIntersection)
                        {
                            if (wasFree)
                                break;
                            continue;
                        }
                        free.Add(line);

                        wasFree = true;
                    }
                    finally
                    {
                        // A segment that ends inside the shape marks the next one, which starts
                        // there, to be skipped.
                        reviewEdge = piInside;
                    }
                }
		        
                // No segment is clear of the vertex, so only a fresh default body is left.
                if (free.Count == 0)
                {
			        myParentEdge.Body.calculateDefaultBody();
                }
                else
                {
                    // Two zero-length segments are added at each end of the kept run, at its first
                    // out point and last in point; the base end updates below start from these.
                    possibleRoutingPoint = ((EdgeSegmentLine) free[0]).OutPoint;
			        free.Insert(0, new EdgeSegmentLineImpl(possibleRoutingPoint, possibleRoutingPoint));
                    free.Insert(0, new EdgeSegmentLineImpl(possibleRoutingPoint, possibleRoutingPoint));

                    
                    possibleRoutingPoint = ((EdgeSegmentLine) free[free.Count - 1]).InPoint;
			        free.Add(new EdgeSegmentLineImpl(possibleRoutingPoint, possibleRoutingPoint));
                    free.Add(new EdgeSegmentLineImpl(possibleRoutingPoint, possibleRoutingPoint));
			        
                    // The body now holds only the kept run plus padding, and both ends are then
                    // reattached to the vertex.
                    reset(free);

                    base.updateOneEndQuietly(true);

                    base.updateOneEndQuietly(false);
			        
                    EdgesUtil.getEdgeRepresentationUtil(myParentEdge).reduceBodyQuietly(myParentEdge, true);
                }

                // Runs in both branches so the body is rebuilt against the saved template.
                myParentEdge.Body.completeBody(oldTemplate);
	        }
        }
        
        /// <summary>
        /// Finds which old sides the first and last core segments attach to and how far each side
        /// moved. It then translates the whole loop by the larger shift on each axis.
        /// </summary>
        public static void  validateLoopOnVertexResize(Rectangle oldShape, Rectangle newShape, com.tormera.modules.nlayout.graph.Edge loop)
        {
	        sbyte startSide = getAttachSide(loop.Body.FirstCoreSegment, oldShape, true);
	        sbyte endSide = getAttachSide(loop.Body.LastCoreSegment, oldShape, false);

            // Example: if the start side's constant coordinate goes from 100 to 120,
            // startTranslate is 20.
            int startTranslate = com.tormera.modules.nlayout.geometry.BoxInfo.getSideConstantCoordinateValue(newShape, startSide)
                                 - com.tormera.modules.nlayout.geometry.BoxInfo.getSideConstantCoordinateValue(oldShape, startSide);

	        int endTranslate = com.tormera.modules.nlayout.geometry.BoxInfo.getSideConstantCoordinateValue(newShape, endSide)
                               - com.tormera.modules.nlayout.geometry.BoxInfo.getSideConstantCoordinateValue(oldShape, endSide);



            int translateX = 0;

            int translateY = 0;

            // A valid vertical side shifts along X; any other side, including an invalid one,
            // shifts along Y.
            if (com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(startSide)
                && com.tormera.modules.nlayout.geometry.BoxInfo.sideIsVertical(startSide))
            {
                if (Math.Abs(translateX) < Math.Abs(startTranslate))
                    translateX = startTranslate;
            }
            else if (Math.Abs(translateY) < Math.Abs(startTranslate))
                translateY = startTranslate;
            

            // A shift replaces the current value only if it is larger in magnitude, so when both
            // ends sit on the same axis the larger shift is used.
            if (com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(endSide)
                && com.tormera.modules.nlayout.geometry.BoxInfo.sideIsVertical(endSide))
            {
                if (Math.Abs(translateX) < Math.Abs(endTranslate))
                    translateX = endTranslate;
            }
            else if (Math.Abs(translateY) < Math.Abs(endTranslate))
                translateY = endTranslate;
            

            loop.applyParallelTranslation(translateX, translateY);
        }
        
        /// <summary>
        /// Returns the side of shape that the segment attaches to: the nearest side when the whole
        /// segment lies inside, otherwise the first side it crosses, or 77 when it crosses none.
        /// </summary>
        private static sbyte getAttachSide(EdgeSegmentLine segmentLine, Rectangle shape, bool startSegment)
        {
            //detect segment status

            if (shape.Contains(segmentLine.OutPoint) && shape.Contains(segmentLine.InPoint))
            {
                // The start segment attaches with its out point and the end segment with its in
                // point.
                Point attachPoint = startSegment?segmentLine.OutPoint:segmentLine.InPoint;
                
                // Because the test is a strict <, on a tie the side earlier in SIDES is kept, and
                // RIGHT_SIDE is used if SIDES is empty.
                int min = int.MaxValue;
                
                sbyte side = com.tormera.modules.nlayout.geometry.BoxInfo.RIGHT_SIDE;
                
                for (int i = 0; i < com.tormera.modules.nlayout.geometry.BoxInfo.SIDES.Length; i++)
                {
                    sbyte s = com.tormera.modules.nlayout.geometry.BoxInfo.SIDES[i];
                    
                    bool coord = com.tormera.modules.nlayout.geometry.BoxInfo.getSideConstantCoordinate(s);
                    
                    int diff = Math.Abs(com.tormera.modules.nlayout.geometry.BoxInfo.getPointCoordinate(attachPoint, coord) - com.tormera.modules.nlayout.geometry.BoxInfo.getSideConstantCoordinateValue(shape, s));
                    
                    if (diff < min)
                    {
                        min = diff;
                        side = s;
                    }
                }
                
                return side;
            }
            else
            {
                //cross segment

                com.tormera.modules.nlayout.geometry.PlaneSegment segm = new com.tormera.modules.nlayout.geometry.PlaneSegment();

                // A segment reaching outside is matched to the first side in SIDES that it
                // intersects.
                segm.setBoundPoints(segmentLine.OutPoint, segmentLine.InPoint);

                com.tormera.modules.nlayout.geometry.PlaneSegment sideSegment = new com.tormera.modules.nlayout.geometry.PlaneSegment();

                Point a = Point.Empty;

                Point b = Point.Empty;

                sideSegment.setBoundPoints(a, b);

                // sideSegment is reused and filled with each side's bounds in turn.
                for (int i = 0; i < com.tormera.modules.nlayout.geometry.BoxInfo.SIDES.Length ; i++)
                {
                    sbyte s = com.tormera.modules.nlayout.geometry.BoxInfo.SIDES[i];
                    
                    com.tormera.modules.nlayout.geometry.BoxInfo.getSideTo(shape, s, sideSegment);
                    
                    if (!(com.tormera.modules.nlayout.geometry.PlaneSegment.getIntersection(sideSegment, segm)).IsEmpty)
                    {
                        return s;
                    }
                }
                
                // Returned when no side intersects the segment.
                return 77;
            }
        }
        
        /// <summary>
        /// Prefixes the base description so loop bodies can be told apart in output.
        /// </summary>
        public override System.String ToString()
        {
            return "[loop] " + base.ToString();
        }
    }
}
