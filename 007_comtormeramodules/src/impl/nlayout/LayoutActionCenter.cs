/*
 * Predicts, routes and recomputes edge bodies through shared layout actions, and gives one lazily
 * created instance per action kind. Each action works in three steps: init takes an object array
 * whose slot order is fixed per action, doAction does the work, and Result returns the outcome.
 * The accessors always return the same instance, so fields set by init stay in place until
 * doAction's finally block or a Result getter clears them. The edge router rebuilds an edge in its
 * own scratch graph and, when it is given a prediction request, passes that graph to the shared
 * body predictor. The edges orderer resets and recomputes edge bodies through two processors that
 * it hands to User.process.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Graph = com.tormera.modules.nlayout.graph.Graph;
using Vertex = com.tormera.modules.nlayout.graph.Vertex;
using Edge = com.tormera.modules.nlayout.graph.Edge;
using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
using VertexInfo = com.tormera.modules.nlayout.graph.VertexInfo;
using User = com.tormera.modules.impl.nlayout.graph.User;
using GraphElementProcessor = com.tormera.modules.impl.nlayout.graph.GraphElementProcessor;
using CascadeUpdater = com.tormera.modules.impl.nlayout.graph.CascadeUpdater;
using GraphSubsetImpl = com.tormera.modules.impl.nlayout.graph.GraphSubsetImpl;
using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
using BodyPredictionRequest = com.tormera.modules.nlayout.events.BodyPredictionRequest;
using SimpleEdgeBody = com.tormera.modules.nlayout.graph.edge.SimpleEdgeBody;
using EdgeSegment = com.tormera.modules.nlayout.graph.edge.EdgeSegment;
using EdgeSegmentLine = com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine;
using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
using IdGenerator = com.tormera.modules.nlayout.identification.IdGenerator;


namespace com.tormera.modules.impl.nlayout
{
	
    /// <summary>
    /// Each getter creates its action on first access and then keeps returning that object, so
    /// every caller shares one instance and whatever state its init left behind.
    /// </summary>
    public class LayoutActionCenter
    {
		
        /// <summary>
        /// Callers pass inputs through init, run doAction, then read Result; the base init ignores
        /// its arguments, so actions that need input override it.
        /// </summary>
        public abstract class Action
        {
            /// <summary>
            /// Outcome of the last doAction; its type depends on the action, and it can be null
            /// when the action declined the input.
            /// </summary>
            public abstract System.Object Result { get; }
			
            public abstract void  doAction();
			
            public virtual void  init(params System.Object[] initObjects)
            {
            }
        }

        private static Action
            ourVerticesAligner;
        public static Action VerticesAligner
        {
            get
            {
                if (ourVerticesAligner == null)
                {
                    ourVerticesAligner = new LAVerticesAligner();
                }
                return ourVerticesAligner;
            }
        }

        private static Action
            ourVerticesArranger;
        public static Action VerticesArranger
        {
            get
            {
                if (ourVerticesArranger == null)
                {
                    ourVerticesArranger = new LAVerticesArranger();
                }
                return ourVerticesArranger;
            }
        }
		
        private static Action
            ourEdgesOrderer;
        public static Action EdgesOrderer
        {
            get
            {
                if (ourEdgesOrderer == null)
                {
                    ourEdgesOrderer = new LAEdgesOrderer();
                }
                return ourEdgesOrderer;
            }
        }

        private static Action
            ourRecursiveLayouter;
        public static Action RecursiveLayouter
        {
            get
            {
                if (ourRecursiveLayouter == null)
                {
                    // Taken from LARecursiveLayouter.RecursiveLayouter rather than constructed
                    // here; the value is cached after the first read like the others.
                    ourRecursiveLayouter = LARecursiveLayouter.RecursiveLayouter;
                }
                return ourRecursiveLayouter;
            }
        }

        private static Action
            ourReshaper;
        public static Action Reshaper
        {
            get
            {
                if (ourReshaper == null)
                {
                    // Fully qualified because inside this class the simple name Reshaper would
                    // refer to this property rather than to the class.
                    ourReshaper = new com.tormera.modules.impl.nlayout.Reshaper();
                }
                return ourReshaper;
            }
        }

        private static Action
            ourEdgeRouter;
        public static Action EdgeRouter
        {
            get
            {
                if (ourEdgeRouter == null)
                {
                    ourEdgeRouter = new LAEdgeRouter();
                }
                return ourEdgeRouter;
            }
        }

        private static Action
            ourEdgeBodyPredictor;
        public static Action EdgeBodyPredictor
        {
            get
            {
                if (ourEdgeBodyPredictor == null)
                {
                    ourEdgeBodyPredictor = new LAEdgeBodyPredictor();
                }
                return ourEdgeBodyPredictor;
            }
        }
    }

    /// <summary>
    /// Predicts an edge's changed shape without touching the edge itself: the change is applied to
    /// a copy added to the same graph, the copy's info becomes the response, and the copy is then
    /// deleted.
    /// </summary>
    public class LAEdgeBodyPredictor : LayoutActionCenter.Action
    {
        public override System.Object Result
        {
            get
            {
                return myResponse;
            }
        }
		
        /// <summary>
        /// Slot 0 must hold the BodyPredictionRequest and slot 1 the Graph containing the requested
        /// edge; the response is reset first, so a declined request leaves Result null.
        /// </summary>
        public override void  init(System.Object[] initObjects)
        {
            myResponse = null;
            myRequest = (BodyPredictionRequest) initObjects[0];
            myGraph = (Graph) initObjects[1];
        }
		
        public override void  doAction()
        {
            // The buffer is flushed to the logger in finally, so an early return from prepareData
            // still produces a complete log entry.
            myLog = LoggingCenter.createBuffer(LoggingCenter.BodyPredictionUtilLogger, 0);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "LAEdgeBodyPredictor", myLog);
            
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, myLog);
            LoggingCenter.appendToBuffer("--> [in] request: ", myRequest, myLog);
            try
            {
                // Incomplete or unsupported requests end here without a response; the finally
                // block still logs and clears the input fields.
                if (!prepareData())
                    return ;

                LoggingCenter.appendToBuffer("[data] edge = ", myEdge, myLog);
                LoggingCenter.appendToBuffer("[data] point = ", myRoledPoint, myLog);
                LoggingCenter.appendToBuffer("[data] no = " + myRoledNo, myLog);
			
                // The copy gets a fresh id from the graph's own generator before it is added, so
                // it can sit next to the original and later be deleted by that id.
                Edge edgeCopy = (Edge) ((com.tormera.modules.impl.nlayout.graph.EdgeImpl) myEdge).StrictCopty;
                edgeCopy.getDescriptor().Id = myGraph.IdGenerator.WhiteId;
                myGraph.addEdge(edgeCopy);
                LoggingCenter.appendToBuffer("\n[proc] copy edge = ", edgeCopy, myLog);
				
                // This is the original edge's body; the outer point of its first core segment is
                // saved, set to Point.Empty during the change and restored afterwards.
                SimpleEdgeBody bodyCopy = myEdge.Body;
				
                EdgeSegmentLine firstSegment = bodyCopy.FirstCoreSegment;
                Point bufStart = firstSegment.OutPoint;
                firstSegment.OutPoint = Point.Empty;
				
                EdgeSegmentLine lastSegment = bodyCopy.FirstCoreSegment;
                Point bufEnd = lastSegment.InPoint;
                lastSegment.InPoint = Point.Empty;
				
                bool respond = false;
                // The cases match those accepted by prepareData; any other ChangeType has already
                // made prepareData return false, so no default is needed.
                switch (myRequest.ChangeType)
                {
                    case 1:
                        respond = bend(edgeCopy);
                        break;
				
                    case 0:
                        respond = movePoint(edgeCopy);
                        break;
				
                    // The complete translation cannot report failure, so it always produces a
                    // response.
                    case 2:
                        applyCompletelTranslation(edgeCopy);
                        respond = true;
                        break;
				
                    case 4:
                        respond = applyPartialTranslation(edgeCopy);
                        break;
                }
				
                ((com.tormera.modules.impl.nlayout.graph.GraphImpl) myGraph).fireContentChanged();
                // The copy's info is captured only when the change reported success;
                // fireContentChanged runs just before this in either case.
                if (respond)
                {
                    myResponse = edgeCopy.getInfo();
                }
                LoggingCenter.appendToBuffer("[proc] copy edge changed = ", edgeCopy, myLog);
				
                // Removes the temporary copy again by the id it was given above.
                myGraph.deleteStar(edgeCopy.Id, null);
                LoggingCenter.appendToBuffer("<-- [out] response: ", myResponse, myLog);
			
                // Puts back the points that were saved before the change.
                firstSegment.OutPoint = bufStart;
                lastSegment.InPoint = bufEnd;
            }
            finally
            {
                LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, myLog);
                LoggingCenter.BodyPredictionUtilLogger.log(0,
                    LoggingCenter.clearBuffer(myLog));
                // Clears the inputs but keeps myResponse, so Result can still be read after
                // doAction returns.
                clear();
            }
        }

        /// <summary>
        /// Loads myEdge, myRoledPoint and myRoledNo from the request property that fits ChangeType
        /// and reports whether they can be used. The edge must exist and have at least one core
        /// segment. Bending and point moves need a non-empty point and a non-negative index. The
        /// translations need a non-zero shift: Shift (0, 5) passes, (0, 0) fails. The complete
        /// translation sets the index to -1 because it acts on the whole body.
        /// </summary>
        private bool prepareData()
        {
            if (myRequest == null || myGraph == null)
                return false;
			
            myEdge = myGraph.getEdge(myRequest.EdgeId);
            if (myEdge == null || myEdge.Body.CoreSegmentsAmount < 1)
                return false;
			
            switch (myRequest.ChangeType)
            {
                case 1:
                    myRoledPoint = myRequest.BendActionPoint;
                    myRoledNo = myRequest.SegmentToBeBentNo;
                    return !myRoledPoint.IsEmpty && myRoledNo > - 1;
				
                case 0:
                    myRoledPoint = myRequest.NewBendPointPosition;
                    myRoledNo = myRequest.BendPointToBeShiftedNo;
                    return !myRoledPoint.IsEmpty && myRoledNo > - 1;
				
                case 2:
                    myRoledPoint = myRequest.Shift;
                    myRoledNo = -1;
                    return !myRoledPoint.IsEmpty && (myRoledPoint.X != 0 || myRoledPoint.Y != 0);
				
                case 4:
                    myRoledPoint = myRequest.Shift;
                    myRoledNo = myRequest.SegmentToBeShiftedNo;
                    return !myRoledPoint.IsEmpty && (myRoledPoint.X != 0 || myRoledPoint.Y != 0) &&
                        myRoledNo > - 1;
				
                default:
                    return false;
            }
        }
		
        /// <summary>
        /// Delegates to the representation util chosen for this edge; labels are repositioned only
        /// after a successful bend.
        /// </summary>
        private bool bend(Edge edge)
        {
            bool respond = com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.getEdgeRepresentationUtil(edge).
                bend(edge, myRoledPoint, myRoledNo);
            if (respond)
            {
                edge.positionLabels();
            }
            return respond;
        }
		
        /// <summary>
        /// The list filled by clarifyEdgeTo is handed back to restoreEdge right after the move, so
        /// the two calls bracket the change whether or not the move succeeds.
        /// </summary>
        private bool movePoint(Edge edge)
        {
            IList parents = com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.clarifyEdgeTo(edge, new ArrayList());
            bool respond =
                com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.getEdgeRepresentationUtil(edge).
                    movePoint(edge, myRoledPoint, myRoledNo);
            com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.restoreEdge(edge, parents);
            if (respond)
            {
                edge.positionLabels();
            }
            return respond;
        }
		
        /// <summary>
        /// Shifts every part of the body by the requested offset, then updates both ends against
        /// the edge's endpoints.
        /// </summary>
        private void applyCompletelTranslation(Edge edge)
        {
            SimpleEdgeBody body = edge.Body;
            body.applyParallelTranslation(myRoledPoint.X, myRoledPoint.Y);
            body.updateEnds();
        }
		
        /// <summary>
        /// Moves one core segment by the shift and drags its neighbours' touching points by the
        /// same offset, so the chain stays joined. With three core segments and index 1, segment 1
        /// moves, segment 0's InPoint shifts and segment 2's OutPoint shifts. Where the moved
        /// segment has no neighbour and that end of the body is not attached, a zero-length segment
        /// at the moved point is added instead. Which ends get updated afterwards depends on which
        /// of these segments were added.
        /// </summary>
        private bool applyPartialTranslation(Edge edge)
        {
            SimpleEdgeBody body = edge.Body;
			
            //copy segments list
            ArrayList segments = new ArrayList();
            // A snapshot of the core segments: the indices used below stay fixed even though
            // addSegment inserts into the body.
            segments.AddRange(body.coreSegments());
            IList edgeParents = new ArrayList();
            // The list filled here is handed to restoreEdge once the translation is done.
            com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.clarifyEdgeTo(edge, edgeParents);
			
            int coreSegmentsAmount = segments.Count;
            // An index past the last core segment declines the request; with three segments, index
            // 3 returns false.
            if (myRoledNo >= coreSegmentsAmount)
                return false;
			
            EdgeSegmentLine segment = (EdgeSegmentLine) segments[myRoledNo];
            // The chosen segment moves first; the neighbour updates below add the same offset to
            // their touching points.
            segment.applyParallelTranslation(myRoledPoint);
			
            EdgeSegmentLine prevSegment = myRoledNo > 0?(EdgeSegmentLine) segments[myRoledNo - 1]:null;
            EdgeSegmentLine nextSegment = myRoledNo < coreSegmentsAmount - 1?
                (EdgeSegmentLine) segments[myRoledNo + 1]:null;
			
            EdgeSegmentLine inStartSegment = null;
            EdgeSegmentLine otStartSegment = null;
            if (prevSegment != null)
            {
                Point prevInPoint = prevSegment.InPoint;
                // Point is a struct, so the InPoint is copied, offset and written back; calling
                // Offset on the property directly would change only a temporary copy.
                prevInPoint.Offset(myRoledPoint);
                prevSegment.InPoint = prevInPoint;
            }
            else if (!body.startSegmentIsAttached(null))
            {
                // Reached only for index 0 with an unattached start: a segment starting and ending
                // at the moved segment's OutPoint is inserted at position 0.
                Point point = segment.OutPoint;
                inStartSegment = new com.tormera.modules.impl.nlayout.graph.edge.EdgeSegmentLineImpl(point, point);
                body.addSegment(0, inStartSegment);
            }
			
            if (nextSegment != null)
            {
                Point nextOutPoint = nextSegment.OutPoint;
                nextOutPoint.Offset(myRoledPoint);
                nextSegment.OutPoint = nextOutPoint;
            }
            else if (!body.endSegmentIsAttached(null))
            {
                // Reached only for the last index with an unattached end: a zero-length segment at
                // the moved segment's InPoint is appended.
                Point point = segment.InPoint;
                otStartSegment = new com.tormera.modules.impl.nlayout.graph.edge.EdgeSegmentLineImpl(point, point);
                body.addSegment(otStartSegment);
            }

            // Both new segments exist only when the body has one core segment, because index 0
            // must then also be the last; in that case both ends are updated.
            if (inStartSegment != null && otStartSegment != null)
            {
                body.updateEnds();
            }
            else if (inStartSegment != null)
            {
                body.updateStart();
            }
            else if (otStartSegment != null)
            {
                body.updateEnd();
            }
            else
            {
                // When no segment was added, the body is reduced instead of having its ends
                // updated.
                body.reduceBody();
            }

            com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.restoreEdge(edge, edgeParents);
            body.positionAdornments();
            edge.positionLabels();
            // Every path past the index check succeeds.
            return true;
        }

        private void  clear()
        {
            myRequest = null;
            myGraph = null;
            myLog = null;
            myRoledPoint = Point.Empty;
            myRoledNo = - 1;
            myEdge = null;
        }
		
        /// <summary>
        /// Request, graph and log are set by init and doAction and are dropped by clear after each
        /// run.
        /// </summary>
        private BodyPredictionRequest myRequest;
        private System.Object myResponse;
        private Graph myGraph;
        private System.Text.StringBuilder myLog;

        /// <summary>
        /// Point and index taken from the request for the current ChangeType; -1 marks an unused
        /// index.
        /// </summary>
        private Point myRoledPoint;
        private int myRoledNo;
        private Edge myEdge;
    }

    /// <summary>
    /// Works out an edge's body in a private scratch graph whose vertices stand in for the real
    /// endpoints. It returns the updated scratch edge's info, or, when a prediction request is
    /// given, the body predictor's response for that scratch edge. The scratch graph and its
    /// elements are kept between calls and reused.
    /// </summary>
    public class LAEdgeRouter : LayoutActionCenter.Action
    {
        public override System.Object Result
        {
            get
            {
                return myResult;
            }
        }
		
        /// <summary>
        /// Slots are edge info, start element info, end element info and prediction request; each
        /// endpoint info may describe a vertex or an edge, and the request may be null for plain
        /// routing.
        /// </summary>
        public override void  init(System.Object[] initObjects)
        {
            myResult = null;
            myEdgeInfo = (com.tormera.modules.nlayout.graph.EdgeInfo) initObjects[0];
            myStartInfo = (com.tormera.modules.nlayout.graph.GraphElementInfo) initObjects[1];
            myEndInfo = (com.tormera.modules.nlayout.graph.GraphElementInfo) initObjects[2];
            myPredictionRequest = (BodyPredictionRequest) initObjects[3];
        }
		
        public override void  doAction()
        {
            myLog = LoggingCenter.createBuffer(LoggingCenter.UtilLogger, 0);
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, " edge router ", myLog);
            
            LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, myLog);
            LoggingCenter.appendToBuffer("[in] --> myEdgeInfo = ", myEdgeInfo, myLog);
            LoggingCenter.appendToBuffer("[in] --> myStartInfo = ", myStartInfo, myLog);
            LoggingCenter.appendToBuffer("[in] --> myEndInfo = ", myEndInfo, myLog);
            try
            {
                Edge edgeCopy = prepareGraph();
                if (edgeCopy == null)
                    return ;

                // Without a prediction request, the scratch edge's ends are updated against the
                // placed vertices and its info becomes the result.
                if (myPredictionRequest == null)
                {
                    edgeCopy.updateEnds();
                    LoggingCenter.appendToBuffer("--> updated edge = ", edgeCopy, myLog);
                    myResult = edgeCopy.getInfo();
                }
                else
                {
                    // The request is pointed at the scratch edge's id so that the predictor finds
                    // that edge in myGraph.
                    myPredictionRequest.EdgeId = edgeCopy.Id;
                    myAuxObjectArray2[0] = myPredictionRequest;
                    myAuxObjectArray2[1] = myGraph;
                    // This is the shared predictor instance; its own finally block clears its
                    // inputs, but its Result stays readable.
                    LayoutActionCenter.Action pred = LayoutActionCenter.EdgeBodyPredictor;
                    pred.init(myAuxObjectArray2);
                    pred.doAction();
                    myResult = pred.Result;
                }
                LoggingCenter.appendToBuffer("[out] <-- myResult = ", myResult, myLog);
            }
            finally
            {
                LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, myLog);
                LoggingCenter.UtilLogger.log(0,
                    LoggingCenter.clearBuffer(myLog));
                // Removes this call's scenario edges from the scratch graph and drops the inputs.
                clear();
            }
        }
		
        /// <summary>
        /// Chooses a scenario from the endpoint infos. If either one is an edge info, the semi
        /// scenario runs; if exactly one is null, the loop scenario runs on the other; otherwise
        /// both are vertices and the simple scenario runs. For example, a VertexInfo start with a
        /// null end runs the loop scenario on the start info. Returns null when the input is
        /// missing or the chosen scenario declines it.
        /// </summary>
        private Edge prepareGraph()
        {
            LoggingCenter.appendToBuffer("\npreparation", LoggingCenter.Points, myLog);

            if ((myEdgeInfo == null) || ((myStartInfo == null) && (myEndInfo == null)))
            {
                LoggingCenter.appendToBuffer("-> in-data is not valid. Exit", myLog);
                return null;
            }

            // The scratch graph is built only on the first call of this instance and reused
            // afterwards.
            if (myGraph == null)
            {
                initGraph();
            }

            LoggingCenter.appendToBuffer(".. inited graph = ", myGraph, myLog);
		
            bool startIsEdge = myStartInfo is com.tormera.modules.nlayout.graph.EdgeInfo;
            bool endIsEdge = myEndInfo is com.tormera.modules.nlayout.graph.EdgeInfo;
            LoggingCenter.appendToBuffer(".. startIsEdge = " + startIsEdge, myLog);
            LoggingCenter.appendToBuffer(".. endIsEdge = " + endIsEdge, myLog);
		
            Edge targetEdge = null;
            if (startIsEdge || endIsEdge)
            {
                targetEdge = initSemiScenario(startIsEdge)?mySemiEdge:null;
            }
            else if (myStartInfo == null ^ myEndInfo == null)
            {
                // The ^ test is true when exactly one info is null; the non-null one must be a
                // vertex and is cast to VertexInfo.
                targetEdge = initLoopScenario((VertexInfo) (myStartInfo == null ? myEndInfo : myStartInfo))?myLoopEdge:null;
            }
            else
            {
                initSimpleScenario();
                targetEdge = mySimpleEdge;
            }

            LoggingCenter.appendToBuffer(".. --> refilled Graph = ", myGraph, myLog);
            LoggingCenter.appendToBuffer(".. - > targetEdge = ", targetEdge, myLog);
            LoggingCenter.appendToBuffer(LoggingCenter.Points, myLog);
			
            return targetEdge;
        }
		
        /// <summary>
        /// Creates the scratch graph with its own id generator and three vertices, then creates a
        /// start-to-end edge and a loop on the start vertex. These two edges are not added here;
        /// each scenario adds the one it uses.
        /// </summary>
        private void  initGraph()
        {
            com.tormera.modules.nlayout.graph.GraphElementFactory geFactory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            IdGenerator idGenerator = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
		
            myGraph = geFactory.createGraph(idGenerator.WhiteId);
            myGraph.IdGenerator = idGenerator;
		
            myStartVertex = geFactory.createVertex(idGenerator.WhiteId);
            myMidVertex = geFactory.createVertex(idGenerator.WhiteId);
            myEndVertex = geFactory.createVertex(idGenerator.WhiteId);
		
            myGraph.addVertex(myStartVertex);
            myGraph.addVertex(myMidVertex);
            myGraph.addVertex(myEndVertex);

            mySimpleEdge = geFactory.createEdge(idGenerator.WhiteId, myStartVertex, myEndVertex);
            myLoopEdge = geFactory.createEdge(idGenerator.WhiteId, myStartVertex, myStartVertex);
        }
		
        /// <summary>
        /// Handles an endpoint that is itself an edge. That edge's info is written onto a
        /// participant edge between the start and end vertices; both vertices are then moved onto
        /// the participant's attach points and shrunk to zero size, so they mark its ends. The mid
        /// vertex takes the other endpoint's vertex info, and mySemiEdge joins the participant and
        /// the mid vertex in the required direction. Returns false when either attach point is
        /// empty.
        /// </summary>
        private bool initSemiScenario(bool startIsEdge)
        {
            com.tormera.modules.nlayout.graph.EdgeInfo buf =
                (com.tormera.modules.nlayout.graph.EdgeInfo) (startIsEdge?myStartInfo:myEndInfo);
		
            com.tormera.modules.nlayout.graph.GraphElementFactory geFactory =
                LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            IdGenerator idGenerator = myGraph.IdGenerator;
		
            // The participant is created once and rewritten on each call.
            if (mySemiEdgeParticipant == null)
            {
                mySemiEdgeParticipant =
                    geFactory.createEdge(idGenerator.WhiteId, myStartVertex,
                        myEndVertex);
            }
		
            buf.writeToEdge(mySemiEdgeParticipant);
            Point startAttach =
                com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.getAttachPointTo(mySemiEdgeParticipant,
                    myStartVertex);
            Point endAttach =
                com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.getAttachPointTo(mySemiEdgeParticipant, myEndVertex);
            if (startAttach.IsEmpty || endAttach.IsEmpty)
                return false;
		
            // Moves the vertex by the gap between its position and the attach point; a vertex at
            // (10, 10) with attach point (40, 25) moves by (30, 15).
            myStartVertex.applyParallelTranslation(startAttach.X - myStartVertex.getDescriptor().X,
                startAttach.Y - myStartVertex.getDescriptor().Y);
            myStartVertex.resize(0, 0);
		
            myEndVertex.applyParallelTranslation(endAttach.X - myEndVertex.getDescriptor().X,
                endAttach.Y - myEndVertex.getDescriptor().Y);
            myEndVertex.resize(0, 0);
		
            myGraph.addEdge(mySemiEdgeParticipant);

            myMidVertex.getDescriptor().readFrom((VertexInfo) (startIsEdge?myEndInfo:myStartInfo));
            if (mySemiEdge == null || mySemiEdgeStartIsEdge != startIsEdge)
            {
                // The direction follows startIsEdge: participant to mid when the start is the
                // edge, mid to participant otherwise. The edge is created again whenever the
                // direction differs from the one it was created with.
                mySemiEdgeStartIsEdge = startIsEdge;
                mySemiEdge = geFactory.createEdge(idGenerator.WhiteId, startIsEdge?
                    mySemiEdgeParticipant:(GraphElement) myMidVertex, startIsEdge?
                    (GraphElement) myMidVertex:mySemiEdgeParticipant);
            }
            // The routed edge's own info goes onto mySemiEdge, which is then added to the scratch
            // graph.
            myEdgeInfo.writeToEdge(mySemiEdge);
            myGraph.addEdge(mySemiEdge);
		
            return true;
        }
		
        /// <summary>
        /// Accepts the request only when the edge info starts and ends at the given vertex's id;
        /// otherwise prepareGraph returns null. The start vertex takes the vertex info, and the
        /// loop edge, created on that vertex, takes the edge info.
        /// </summary>
        private bool initLoopScenario(VertexInfo incVertexInfo)
        {
            com.tormera.modules.nlayout.identification.GraphElementId id = incVertexInfo.Id;
            if (!myEdgeInfo.StartElementId.Equals(id) || !myEdgeInfo.EndElementId.Equals(id))
                return false;
		
            myStartVertex.getDescriptor().readFrom(incVertexInfo);
		
            myEdgeInfo.writeToEdge(myLoopEdge);
            myGraph.addEdge(myLoopEdge);
		
            return true;
        }
		
        /// <summary>
        /// prepareGraph calls this only when neither info is null or an edge info, so both casts to
        /// VertexInfo hold.
        /// </summary>
        private void  initSimpleScenario()
        {
            myStartVertex.getDescriptor().readFrom((VertexInfo) myStartInfo);
            myEndVertex.getDescriptor().readFrom((VertexInfo) myEndInfo);
		
            myEdgeInfo.writeToEdge(mySimpleEdge);
            myGraph.addEdge(mySimpleEdge);
        }
		
        /// <summary>
        /// Drops the inputs and deletes the participant, simple and loop edges from the scratch
        /// graph by id, resetting the participant's body first. The edge and vertex objects stay in
        /// fields for reuse, and the helper array is emptied so it no longer holds the request and
        /// graph.
        /// </summary>
        private void  clear()
        {
            myLog = null;
            myEdgeInfo = null;
            myStartInfo = null;
            myEdgeInfo = null;
            myPredictionRequest = null;
			
            if (myGraph != null)
            {
                if (mySemiEdgeParticipant != null)
                {
                    mySemiEdgeParticipant.Body.reset(null);
                    myGraph.deleteStar(mySemiEdgeParticipant.Id, null);
                }
		
                myGraph.deleteStar(mySimpleEdge.Id, null);
                myGraph.deleteStar(myLoopEdge.Id, null);
            }
			
            myAuxObjectArray2[0] = null;
            myAuxObjectArray2[1] = null;
        }
		
        private Graph myGraph;
        private Vertex myStartVertex;
        private Vertex myMidVertex;
        private Vertex myEndVertex;
        /// <summary>
        /// Created on the first semi scenario and then reused.
        /// </summary>
        private Edge mySemiEdgeParticipant;
        private Edge mySimpleEdge, myLoopEdge, mySemiEdge;
        /// <summary>
        /// Direction mySemiEdge was created with; initSemiScenario compares it with the current
        /// direction to decide whether to create the edge again.
        /// </summary>
        private bool mySemiEdgeStartIsEdge;
		
        private com.tormera.modules.nlayout.graph.EdgeInfo myEdgeInfo;
        private com.tormera.modules.nlayout.graph.GraphElementInfo myStartInfo;
        private com.tormera.modules.nlayout.graph.GraphElementInfo myEndInfo;
        private BodyPredictionRequest myPredictionRequest;
		
        /// <summary>
        /// Reused argument array for the body predictor's init; clear empties it after each run.
        /// </summary>
        private object[] myAuxObjectArray2 = new Object[2];
		
        private System.Object myResult;
        private System.Text.StringBuilder myLog;
    }
	
    /// <summary>
    /// Recomputes the bodies of a set of edges. Edge templates are gathered first, bodies with more
    /// than one core segment are reset, and each edge is then validated and cascaded. The changed
    /// elements go into a GraphSubset that Result returns.
    /// </summary>
    public class LAEdgesOrderer : LayoutActionCenter.Action
    {
        public override System.Object Result
        {
            get
            {
                // Reading Result also drops the graph, ids and flag, so it belongs after doAction.
                myGraph = null;
                myIds = null;
                myOrderIncident = false;
                return myUpdatedElements;
            }
        }

        /// <summary>
        /// Shared processor instances; every orderEdgesInner call re-inits them with the current
        /// edge list.
        /// </summary>
        private static GraphElementProcessor ourEdgeDevastator;
        private static GraphElementProcessor EdgeDevasator
        {
            get
            {
                if (ourEdgeDevastator == null)
                {
                    ourEdgeDevastator = new EdgeBodyResetProcessor();
                }
                return ourEdgeDevastator;
            }			
		
        }

        private static GraphElementProcessor ourDefaultEdgeBodyCalculator;
        private static GraphElementProcessor DefaultEdgeBodyCalculator
        {
            get
            {
                if (ourDefaultEdgeBodyCalculator == null)
                {
                    ourDefaultEdgeBodyCalculator = new DefaultEdgeBodyProcessor();
                }
                return ourDefaultEdgeBodyCalculator;
            }
        }	

        private IList myIds;
        private bool myOrderIncident;
        private Graph myGraph;
        private com.tormera.modules.nlayout.graph.GraphSubset myUpdatedElements;
	
        /// <summary>
        /// Slots are the id list (null for all edges), whether to take the incident edges of those
        /// ids, the graph, and an optional GraphSubset to collect updates into; a missing or null
        /// fourth slot gets a new empty subset.
        /// </summary>
        public override void  init(System.Object[] initObjects)
        {
            myIds = (IList) initObjects[0];
            myOrderIncident = (bool) initObjects[1];
            myGraph = (Graph) initObjects[2];
            myUpdatedElements = initObjects.Length < 4?null:(com.tormera.modules.nlayout.graph.GraphSubset) initObjects[3];
            if (myUpdatedElements == null)
            {
                myUpdatedElements = new GraphSubsetImpl();
            }
        }
		
        public override void  doAction()
        {
            ArrayList edges = new ArrayList();
            if (myIds == null)
            {
                edges.AddRange(myGraph.edges());
            }
            else
            {
                // Each id contributes its incident edges. An edge shared by several ids is removed
                // and added again, so it takes its place from the last id that touches it; with
                // ids [A, B] and edge e on both, e is first added for A and then moved to the end
                // for B.
                if (myOrderIncident)
                {
                    for (int index = 0; index < myIds.Count; index++)
                    {
                        GraphElementId id = (GraphElementId) myIds[index];
                        if (id == null)
                            continue;
			
                        IList incEdges = myGraph.getIncidentEdges(id);
                        foreach (System.Object incEdge in incEdges)
                        {
                            edges.Remove(incEdge);		// for orderin by input must be previously  be removed
                            edges.Add(incEdge);    // in order to have appointed incEdges be placed last
                        }
                    }
                }
                else
                {
                    CollectionUtil.appendToList(edges, LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myIds,
                        2));
                }
            }
	
            orderEdgesInner(edges);
        }
		
        /// <summary>
        /// Templates are gathered from the edges before any body is reset and are handed to
        /// completeEdges after the bodies have been recomputed.
        /// </summary>
        private void  orderEdgesInner(IList edges)
        {
            Hashtable scalesTempls =
                com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.getEdgeTemplatesAndSeparateSceleton(edges.GetEnumerator());
        
            GraphElementProcessor processor = EdgeDevasator;
            ((GraphElementProcessor) processor).init(new System.Object[]{edges});
            // User.process receives the processor after init has set the edges it enumerates.
            User.process(processor);

            GraphElementProcessor calculator = DefaultEdgeBodyCalculator;
            calculator.init(new System.Object[]{edges, myGraph, myUpdatedElements});
            User.process(calculator);
            System.Object result = calculator.Result;

            //now we must rearangle edge in contexts, with changed vertexes
            com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil.completeEdges(myGraph, scalesTempls);
        }
		
        /// <summary>
        /// Resets the body of each listed edge that does not have exactly one core segment;
        /// checkCondition accepts any non-null element, and each element is cast to Edge.
        /// </summary>
        private class EdgeBodyResetProcessor : GraphElementProcessor
        {
            private IList myEdges;

            public virtual System.Object Result
            {
                get
                {
                    return null;
                }
				
            }

            public virtual void  init(System.Object[] initObjects)
            {
                myEdges = (IList) initObjects[0];
            }

            public virtual bool checkCondition(GraphElement graphElement)
            {
                return graphElement != null;
            }
			
            public virtual void  doAction(GraphElement graphElement)
            {
                SimpleEdgeBody body = ((Edge) graphElement).Body;
                if (body.CoreSegmentsAmount != 1)
                {
                    ((Edge) graphElement).Body.reset(null);
                }
            }

            public virtual System.Collections.IEnumerator elements()
            {
                return myEdges.GetEnumerator();
            }
        }
		
        /// <summary>
        /// init passes the list to orderEdges and, for a non-empty list, records all its ids as an
        /// ignore list. doAction validates each edge, clears one constraint, adds the edge to the
        /// updated subset and lets CascadeUpdater continue from it, passing the ignore list.
        /// </summary>
        private class DefaultEdgeBodyProcessor : GraphElementProcessor
        {
            private IList myEdges;
            private com.tormera.modules.nlayout.graph.GraphSubset myUpdatedEdges;
            private Graph myParentGraph;
            private IList myIgnoreIds;

            public virtual System.Object Result
            {
                get
                {
                    // Reading Result drops the ignore list; the value returned is always null.
                    if (myIgnoreIds != null)
                    {
                        myIgnoreIds = null;
                    }
                    return null;
                }
				
            }

            public virtual void  init(System.Object[] initObjects)
            {
                myEdges = (IList) initObjects[0];
                myParentGraph = (Graph) initObjects[1];
                myUpdatedEdges = ((com.tormera.modules.nlayout.graph.GraphSubset) initObjects[2]);
                LayoutAccess.UtilManager.GraphUtil.orderEdges(myEdges, false);
                if (!CollectionUtil.listIsEmpty(myEdges))
                {
                    myIgnoreIds = new System.Collections.ArrayList();
                    CollectionUtil.appendToList(myIgnoreIds, LayoutAccess.UtilManager.GraphUtil.
                        elementsIds(myEdges));
                }
            }
			
            public virtual bool checkCondition(GraphElement graphElement)
            {
                return graphElement != null;
            }
			
            public virtual void  doAction(GraphElement graphElement)
            {
                Edge graphElement1 = ((Edge) graphElement);
                graphElement1.validate();
                graphElement1.getDescriptor().Constraints.setConstraint(128, false);
                myUpdatedEdges.addTo(graphElement1, 2);
                CascadeUpdater.update(graphElement1, myIgnoreIds, myUpdatedEdges);
            }
			
            public virtual System.Collections.IEnumerator elements()
            {
                if (myEdges != null)
                {
                    return myEdges.GetEnumerator();
                }
                // A null edge list gives an empty iterator instead of null.
                return CollectionUtil.EMPTY_ITERATOR;
            }
        }
    }
}
