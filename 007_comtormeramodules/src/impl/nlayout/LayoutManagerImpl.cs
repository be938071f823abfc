/*
 * Lets a diagram editor's notifications and layout requests act on the layout graph myGraph and
 * reports the resulting geometry back as info objects. Single-element calls go through
 * HelperService or direct graph calls. Layout, ordering, aligning, arranging, reshaping and
 * prediction are handed to actions from LayoutActionCenter, which must be driven in the order
 * init, doAction, then Result. After changing the graph, most calls raise
 * myGraph.fireContentChanged. Many methods also build a log buffer from LoggingCenter, add the
 * request and response to it, and flush it in a finally block so the log is written even on an
 * early return.
 */
using System;

using System.Text;
using System.Drawing;
using System.Collections;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.util;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.uml;
using com.tormera.modules.nlayout.adjustment;

using com.tormera.modules.impl.nlayout.graph;

namespace com.tormera.modules.impl.nlayout
{
	/// <summary>
	/// Adds no fields of its own; myGraph, myPropertyManager, fillGraphWithInfos and
	/// scanGraphElementsToInfos all come from LMAssistant, so every method here shares that one
	/// graph.
	/// </summary>
	public class LayoutManagerImpl : LMAssistant, LayoutManager
	{
		#region constructors
		
		/// <summary>
		/// Only forwards both arguments to LMAssistant; no other setup happens here.
		/// </summary>
		public LayoutManagerImpl (DiagramType diagramType, PropertyManager propertyManager)
			: base (diagramType, propertyManager)
		{
		}
		#endregion
		
		#region API methods implementations
		
		#region region Single element notifications	
		public virtual VertexInfo vertexCreated (VertexInfo vertexInfo, bool avoidOverlapping)
		{
			if (vertexInfo == null) {
				return null; // can't create null vertex
			}
			
			// The trailing true and the overlap flag are passed straight to the helper, which both
			// creates and validates the vertex in myGraph.
			Vertex createdElement = HelperService.VertexHelper.createVertexFromInfoAndValidtae(myGraph, vertexInfo, avoidOverlapping, true);
			
			// A null from the helper means nothing was added, so no change event is fired.
			if (createdElement == null) {
				return null;
			}
			
			myGraph.fireContentChanged();
			
			// hasElementBeenUpdated reports on the helper call just made, so it must be read
			// before any other helper call. The caller gets the vertex info back only when the
			// helper changed it; an unchanged success also returns null.
			return (VertexInfo) (HelperService.VertexHelper.hasElementBeenUpdated() ? createdElement.getInfo() : null);
			
		}
		
		public virtual InfoStore vertexReshaped(VertexInfo vertexInfo, bool avoidOverlapping) 
		{
			if (vertexInfo == null) {
				return null; // can't process null vertex
			}
			// Reads location parameters from the info into the existing graph vertex and may move
			// it aside when avoidOverlapping is set.
			Vertex processedVertex = HelperService.VertexHelper.scanVertexLocationParametersFromInfo(myGraph, vertexInfo, avoidOverlapping);
			
			// Captured straight after the scan, because the helper's flag reflects only its latest
			// call.
			bool vertexHasBeenUpdated = HelperService.VertexHelper.hasElementBeenUpdated();
			
			GraphSubset graphSubset = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset();
			if (vertexHasBeenUpdated) {
				graphSubset.addTo(processedVertex, GraphSubset.VERTEX);
			}
			graphSubset.addTo(processedVertex, GraphSubset.VERTEX);
			
			GraphSubset verticesToReserve = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset();
			
			// CascadeUpdater walks the reshaped vertex and collects the elements it had to move
			// into verticesToReserve.
			CascadeUpdater.update(graphSubset.getCollection(GraphSubset.VERTEX).GetEnumerator(), null, verticesToReserve);
			
			// Merges the starting subset into the collected one so the reshaped vertex itself is
			// part of the candidate result.
			verticesToReserve.replenish(graphSubset);
			
			// If the helper left the vertex as given, the caller already knows its geometry, so it
			// is dropped from the result.
			if (!vertexHasBeenUpdated) {
				verticesToReserve.removeFrom(processedVertex, GraphSubset.VERTEX);
			}
			
			// scan gs to info storage
			InfoStore updatedGraphElements = null;
			// A store is created only when the collected subset holds edges; otherwise the method
			// returns null.
			if (!(verticesToReserve.isEmpty(GraphSubset.EDGE)))
			{
				updatedGraphElements = new InfoStoreImpl();
				scanGraphElementsToInfos(verticesToReserve.getCollection(GraphSubset.VERTEX), verticesToReserve.getCollection(GraphSubset.EDGE), updatedGraphElements);
			}
			
			myGraph.fireContentChanged();
			
			return updatedGraphElements;
		}

		/// <summary>
		/// deleteStar is given the id with a null second argument, and the same call serves
		/// edgeDeleted and group deletion.
		/// </summary>
		public virtual void vertexDeleted(GraphElementId vertexId) {
			myGraph.deleteStar(vertexId, null);
			myGraph.fireContentChanged();
		}

		public virtual EdgeInfo edgeCreated(EdgeInfo edgeInfo) {
			if (edgeInfo == null) {
				return null;
			}
			Edge edge = HelperService.EdgeHelper.createEdgeFromInfo(myGraph, edgeInfo);
			
			if (edge == null) {
				return null;
			}
			
			// Validation runs on the edge after it is inserted, so the info returned below
			// reflects any adjustment it made.
			HelperService.EdgeHelper.validateEdge(edge, null);
				
			myGraph.fireContentChanged();
			
			return (EdgeInfo) edge.getInfo();
		}

		public virtual void edgeDeleted(GraphElementId edgeId) {
			myGraph.deleteStar(edgeId, null);
			myGraph.fireContentChanged();
		}

		/// <summary>
		/// The prediction is computed entirely by the EdgeBodyPredictor action against myGraph;
		/// this method fires no change event.
		/// </summary>
		public virtual EdgeInfo bodyPredictionUtil(BodyPredictionRequest request)
		{
			LayoutActionCenter.Action action = LayoutActionCenter.EdgeBodyPredictor;
			action.init(request, myGraph);
			action.doAction();
			return (EdgeInfo) action.Result;
		}

		public virtual void sideAffixedVertexPositionPredictionUtil(VertexInfo vertexInfo)
		{
			// The buffer is opened before the try so the finally block can always close it and
			// hand it to the side-affixed logger, even on the early returns below.
			StringBuilder buffer = LoggingCenter.createBuffer(LoggingCenter.SideAffixedPredictionUtilLogger, LoggingCenter.REQUEST_RESPONSE);
			
			try {
				// START >>
				LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "::sideAffixedVertexPositionPredictionUtil\n", buffer);
				
				// -- scan input data
				LoggingCenter.appendToBuffer("[1]\n[in-data] vertexInfo = \n\t", vertexInfo, buffer);
				if (vertexInfo == null) {
					return;
				}
				
				// -- try to get vertex from graph
				Vertex vertex = myGraph.getVertex(vertexInfo.Id);
				LoggingCenter.appendToBuffer("[2]\nGraph contains vertex for it. Vertex = \n\t", vertex, buffer);
				if (vertex == null) {
					return; // nothing can be done
				}
				
				// -- try to get container for the vertex
				Vertex parent = vertex.getParent();
				// A vertex whose parent is missing or is the graph itself sits at top level, not
				// in a container, so no prediction is made and vertexInfo is left unchanged.
				if ((parent == null) || (parent.Id.Equals (myGraph.Id))) {
					return; // abortion: side-affixed vertices live in containers
				}
				
				// get vertex util
				VertexUtil vertexUtil = VertexUtil.getVertexUtil ();
				
				// -- check side-affixation of founded vertex
				if (!(vertexUtil.isSideAffixed(vertex.getDescriptor()))) {
					return; // abortion: only side-affixed vertices matters
				}
				
				// -- create virtual vertex from vertex info
				Vertex dummyVertex = new VertexImpl (null);
				dummyVertex.setParent(parent);
				//NOTE: setting input vertex info into dummy vertex
				dummyVertex.getDescriptor().readFrom(vertexInfo);
				//NOTE: setting constraints of vertex into dummy vertex
				dummyVertex.getDescriptor().Constraints.readFrom(vertex.getDescriptor().Constraints);
				//NOTE: recalculating anchor constraints position for dummy vertex
				dummyVertex.getDescriptor().Constraints.setConstraint(0, 77d);
				
				// save original vertex position
				int origX = vertex.getDescriptor().X, origY = vertex.getDescriptor().Y;
				// position vertex to minimum
				vertex.getDescriptor().setPosition(int.MinValue, int.MinValue);
				
				LoggingCenter.appendToBuffer("[3]\nDummy vertex for in-data has been created. Dummy = \n\t", dummyVertex, buffer);
				
				// -- add dummy vertex to graph
				myGraph.addDummyVertex(dummyVertex);
				LoggingCenter.appendToBuffer("[4]\nVertex has just been substituted by dummy. Dummy [added to graph] = \n\t", dummyVertex, buffer);
				
				// -- position dummy vertex as side affixed
				vertexUtil.positionSideAffixedVertex(dummyVertex, myGraph, false, null);
				LoggingCenter.appendToBuffer ("[5]\nPositioning operation has been performed for dummy. Dummy [positioned] = \n\t", dummyVertex, buffer);
				
				// -- get vertex position from dummy vertex
				((VertexDescriptor)vertexInfo).setPosition(dummyVertex.getDescriptor().X, dummyVertex.getDescriptor().Y);
				LoggingCenter.appendToBuffer ("[6]\n[out-data] vertexInfo to return = ", vertexInfo, buffer);
				
				// -- remove dummy vertex
				myGraph.deleteStar(dummyVertex.Id, null);
				
				// restore original vertex position in graph
				vertex.getDescriptor().setPosition(origX, origY);
			} finally {
				// << END
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.SideAffixedPredictionUtilLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}
		
		public virtual EdgeInfo labelsReseted (LabelsResetedRequest request)
		{
			// Unlike the other logged methods, the request is logged before the null check.
			StringBuilder buffer = LoggingCenter.createBuffer(LoggingCenter.InteractiveLogger, LoggingCenter.REQUEST_RESPONSE);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "label reset", buffer);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer("[in] --> request = \n", request, buffer);
			
			// This return comes before the try, so for a null request the buffer is never closed
			// or written to the interactive logger.
			if (request == null) {
				return null;
			}
			
			try {
				GraphElementId edgeId = request.EdgeId;
				EdgeInfo resetedLabelsEdgeInfo = null;
				
				// An unknown edge id is not an error: the graph is left as is, a change event
				// still fires, and null is returned.
				if (myGraph.containsEdge(edgeId)) {
					EdgeImpl edge = (EdgeImpl)myGraph.getEdge(edgeId);
					// Order matters: the new label infos are read first, then adornments are
					// placed on the edge body, then labels are positioned, so the returned info
					// reflects all three.
					edge.readLabels(request.LabelsInfos);
					edge.Body.positionAdornments();
					edge.positionLabels();
					resetedLabelsEdgeInfo = (EdgeInfo)edge.getInfo();
				}
				
				myGraph.fireContentChanged();
				
				LoggingCenter.appendToBuffer("[ou] <-- respone = \n", resetedLabelsEdgeInfo, buffer);
				
				return resetedLabelsEdgeInfo;
			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.InteractiveLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}
		#endregion
		
		#region layouting methods
		public virtual InfoStore doLayout(LayoutRequest request)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.LayoutActionLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "full layout ", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("--> [in] request =", request, buffer);
			
			try {
				if (request == null) {
					return null;
				}
				
				// After the layout, the returned store is fed through selectedGroupUpdated, so
				// myGraph's descriptors and labels also take the computed values.
				InfoStore updatedElements = layoutGraph(request.PrintOptions, myGraph, request.AlgorithmHandler, request.VisibleAreaProportion);
				selectedGroupUpdated (updatedElements);
				
				LoggingCenter.appendToBuffer ("<-- [out] response = ", updatedElements, buffer);
				
				// layoutGraph already fired a change event; this one follows the write-back done
				// by selectedGroupUpdated.
				myGraph.fireContentChanged();
				
				return updatedElements;

			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.LayoutActionLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}

		public virtual InfoStore doInitialLayout(LayoutRequest request)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.LayoutActionLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "initial layout", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("[in] <--  request = ", request, buffer);
			
			try {
				// A request with no created elements returns null before the graph is touched.
				if ((request == null) || (request.thereAreNoCreatedElements ())) {
					return null;
				}
				
				// fill graph with elements to layout
				fillGraphWithInfos (request.CreatedElements, false, false, null, true);
				
				LoggingCenter.appendToBuffer ("[1] just filled graph = ", myGraph, buffer);
				
				// The current value of option.layout.recursive is saved, with "False" as its
				// default when unset, and the option is forced to "true" for this layout. It is
				// restored afterwards as True or False, which bool.Parse reads back either way.
				bool layoutOption_value_storage = false;
				string layouterOption_name = "option.layout.recursive";
				
				if (myPropertyManager != null) {
					layoutOption_value_storage = bool.Parse(myPropertyManager.getValue(layouterOption_name, false.ToString ()));
					myPropertyManager.setValue(layouterOption_name, "true");
				}
				
				InfoStore updatedElements = layoutGraph(request.PrintOptions, myGraph, request.AlgorithmHandler, request.VisibleAreaProportion);
				
				
				// Restored only after layoutGraph returns; without a property manager the option
				// is never touched.
				if (myPropertyManager != null) {
					myPropertyManager.setValue (layouterOption_name, layoutOption_value_storage.ToString ());
				}

				selectedGroupUpdated(updatedElements);
				
				myGraph.fireContentChanged();
				
				LoggingCenter.appendToBuffer ("[out] --> response = ", updatedElements, buffer);
				
				return updatedElements;
				
			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.LayoutActionLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}

		public virtual InfoStore doPartialLayout(IList generatrixVerticesIds)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.LayoutActionLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "partical layout", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("[in] --> generatrix ids = ", generatrixVerticesIds, buffer);
			
			try {
				// A partial layout needs at least two generatrix ids; for zero or one it returns
				// null and the graph is untouched.
				if ((generatrixVerticesIds == null) || (generatrixVerticesIds.Count <= 1)) {
					return null;
				}
				
				LayoutActionCenter.Action action = LayoutActionCenter.RecursiveLayouter;
				// The eight-argument init sends the ids as the last argument and leaves print
				// options, area proportion and algorithm handler null.
				action.init(myGraph, this, null, null, null, null, null, generatrixVerticesIds);
				action.doAction();
				myGraph.fireContentChanged();

				InfoStore response = (InfoStore)action.Result;
				
				LoggingCenter.appendToBuffer ("[out] <-- response = \n", response, buffer);
				
				return response;
			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.LayoutActionLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}

		public virtual InfoStore doLayoutWith(LayoutRequest request)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.LayoutActionLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "layout with kept selection", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("[in] --> request = \n", request, buffer);
			
			try
			{
				if (request == null) {
					return null;
				}
				
				IList idsToSave = request.ElementsToSave;
				// With fewer than two ids to keep there is nothing to preserve, so a plain full
				// layout is done instead, including its write-back through selectedGroupUpdated.
				if ((idsToSave == null) || (idsToSave.Count <= 1)) {
					return doLayout(request);
				}
				
				LayoutActionCenter.Action action = LayoutActionCenter.RecursiveLayouter;
				// The seven-argument init passes the kept ids with the request's print options,
				// proportion and handler; this path does no write-back through
				// selectedGroupUpdated.
				action.init(myGraph, this, request.PrintOptions, request.VisibleAreaProportion, request.AlgorithmHandler, null, idsToSave);
				action.doAction();
				myGraph.fireContentChanged();
				
				InfoStore response = (InfoStore)action.Result;
				
				LoggingCenter.appendToBuffer("[out] <-- response = \n", response, buffer);
				
				return response;
			} finally {
				LoggingCenter.appendToBuffer (LoggingCenter.EndSymbol, buffer);
				LoggingCenter.LayoutActionLogger.log (LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer (buffer));
			}
		}
		
		public virtual InfoStore doInnerLayout(LayoutRequest request)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.LayoutActionLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "inner layout", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("[in] --> request = \n", request, buffer);
			
			try {
				// Requires a root id; the root vertex is looked up in myGraph and passed as the
				// sixth init argument, which gets null if the id is unknown.
				if ((request == null) || (request.RootId == null)) {
					return null;
				}
				
				LayoutActionCenter.Action action = LayoutActionCenter.RecursiveLayouter;
				action.init(myGraph, this, null, null, request.AlgorithmHandler, myGraph.getVertex(request.RootId));
				action.doAction();
				myGraph.fireContentChanged();
				
				InfoStore response = (InfoStore)action.Result;
				
				LoggingCenter.appendToBuffer ("[out] <-- response = \n", response, buffer);
				
				return response;
			} finally {
				LoggingCenter.appendToBuffer (LoggingCenter.EndSymbol, buffer);
				LoggingCenter.LayoutActionLogger.log (LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer (buffer));
			}
		}
		#endregion
		
		/// <summary>
		/// The shared engine behind doLayout and doInitialLayout: a null or empty graph yields
		/// null, otherwise the RecursiveLayouter action runs with the five-argument init.
		/// </summary>
		private InfoStore layoutGraph(PrintOptions printOptions, Graph layoutableGraph, String algorithmHandler, double visibleAreaProportion)
		{
			if ((layoutableGraph == null) || (layoutableGraph.Empty)) {
				return null; // nothing to do
			}
			
			LayoutActionCenter.Action action = LayoutActionCenter.RecursiveLayouter;
			action.init(layoutableGraph, this, printOptions, visibleAreaProportion, algorithmHandler);
			action.doAction();
			// The event is fired on myGraph even though layoutableGraph is the graph that was laid
			// out.
			myGraph.fireContentChanged();
			
			return (InfoStore) action.Result;
		}
		#endregion
		
		#region IJE supplied functionality
		
		/// <summary>
		/// The request and flag are logged before the try, and neither is checked for null before
		/// it reaches the action.
		/// </summary>
		public virtual InfoStore orderEdges(System.Collections.IList ids, bool orderIncident)
		{	
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.LayoutActionLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "order edges", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("[in] --> requested ids = ", ids, buffer);
			LoggingCenter.appendToBuffer ("[in] --> order incident = " + orderIncident, buffer);
			
			try {
				LayoutActionCenter.Action action = LayoutActionCenter.EdgesOrderer;
				// The empty subset is given to the action to fill, and its Result then replaces
				// the local, so the response is built from whatever subset the action returns.
				GraphSubset assortedEdges = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset ();
				action.init(ids, orderIncident, myGraph, assortedEdges);
				action.doAction ();
				assortedEdges = (GraphSubset)action.Result;
				InfoStore response = new InfoStoreImpl ();
				// Both vertices and edges of the returned subset are turned into infos, so a
				// response can carry vertices even though the call orders edges.
				scanGraphElementsToInfos (assortedEdges.getCollection (GraphSubset.VERTEX), assortedEdges.getCollection(GraphSubset.EDGE), response);
			
				LoggingCenter.appendToBuffer ("[out] <-- response = \n", response, buffer);
				
				myGraph.fireContentChanged();
				
				return response;
			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.LayoutActionLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}
			
		public virtual InfoStore alignVertices(IList verticesIdsToAlign, SByte alignSide) {
			if ((verticesIdsToAlign == null) || (verticesIdsToAlign.Count == 0)) {
				return null;
			}
			
			// Any valid box side is accepted, as are HORIZONTAL_CENTER and VERTICAL_CENTER; any
			// other value returns null before the graph is touched.
			if ((!(BoxInfo.sideIsValid(alignSide))) && (alignSide != BoxInfo.HORIZONTAL_CENTER) && (alignSide != BoxInfo.VERTICAL_CENTER)) {
				return null;
			}

			GraphSubset responseGraphSubset = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset();
			
			LayoutActionCenter.Action action = LayoutActionCenter.VerticesAligner;
			action.init(verticesIdsToAlign, alignSide, myGraph, responseGraphSubset);
			action.doAction();
			// The action's Result replaces the subset passed to init; the response is the set of
			// elements the action reports as moved.
			responseGraphSubset = (GraphSubset)action.Result;
			
			InfoStore response = new InfoStoreImpl();
			scanGraphElementsToInfos(responseGraphSubset.getCollection(GraphSubset.VERTEX), responseGraphSubset.getCollection(GraphSubset.EDGE), response);
			myGraph.fireContentChanged();
			return response;
		}
		
		public virtual InfoStore arrangeVertices(IList verticesIdsToArange, Point guidePoint, bool avoidOverlapping)
		{
			LayoutActionCenter.Action action = LayoutActionCenter.VerticesArranger;
			// The overlap flag is wrapped in a MutableBoolean because the VerticesArranger init is
			// given that holder, not a plain bool.
			MutableBoolean avoidVertexOverlapping = new MutableBoolean();
			avoidVertexOverlapping.Value = avoidOverlapping;
			action.init(verticesIdsToArange, guidePoint, myGraph, this, avoidVertexOverlapping);
			action.doAction();
			myGraph.fireContentChanged();
			
			// The ids list and guide point are not checked here; any validation is left to the
			// action.
			return (InfoStore) action.Result;
		}
		#endregion
		
		#region group notifications
		public virtual InfoStore selectedGroupCreated(InfoStore createdElements, bool avoidVertexOverlapping)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.InteractiveLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "multiple create", buffer);
			LoggingCenter.appendToBuffer ("[in] --> avoidOverlapping = " + avoidVertexOverlapping, buffer);
			LoggingCenter.appendToBuffer ("[in] --> created elements = ", createdElements, buffer);
			// The instance hash code is logged so entries from different manager instances can be
			// told apart.
			LoggingCenter.appendToBuffer ("[instance] " + GetHashCode (), buffer);
			
			try {
				if (createdElements == null) {
					return null;
				}
				
				GraphSubset assortedElements = new GraphSubsetImpl();
				InfoStore updatedElements = new InfoStoreImpl();
				
				// Created infos are added to myGraph, and the elements placed there are collected
				// in assortedElements; note the flag pattern differs from doInitialLayout, which
				// passes false, false, null, true.
				fillGraphWithInfos(createdElements, avoidVertexOverlapping, true, assortedElements, false);
				// Only elements the fill step recorded in assortedElements are returned.
				scanGraphElementsToInfos(assortedElements.getCollection(GraphSubset.VERTEX), assortedElements.getCollection(GraphSubset.EDGE), updatedElements);
				
				LoggingCenter.appendToBuffer ("[out] <-- response= ", updatedElements, buffer);
				myGraph.fireContentChanged ();
				
				return updatedElements;
			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.InteractiveLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}

		public virtual void selectedGroupDeleted(IList deletedElementsIds)
		{
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.InteractiveLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "multiple delete", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("[in]--> elements to delete ", deletedElementsIds, buffer);
			LoggingCenter.appendToBuffer ("[instance] " + GetHashCode (), buffer);
			
			try {
				if (deletedElementsIds == null) {
					return;
				}
				
				// Every entry must be a GraphElementId or the cast throws; each element is deleted
				// with deleteStar, and the change event fires once after the whole list.
				for (int i = 0, ilen = deletedElementsIds.Count; i < ilen; i++)
				{
					myGraph.deleteStar((GraphElementId) (deletedElementsIds[i]), null);
				} 
				
				myGraph.fireContentChanged();
			} finally {
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buffer);
				LoggingCenter.InteractiveLogger.log(LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer(buffer));
			}
		}

		public virtual InfoStore selectedGroupReshaped(InfoStore reshapedElements, IDictionary requirements)
		{
			// A store with neither edge nor vertex infos counts as empty, just like null: a short
			// note is logged and null is returned.
			if ((reshapedElements == null) || ((reshapedElements.thereIsNoEdgeInfo()) && (reshapedElements.thereIsNoVertexInfo()))) {
				LoggingCenter.InteractiveLogger.log(LoggingCenter.REQUEST_RESPONSE, "\n------>\nmultiple reshape has just been called for empty request\n<------");
				return null;
			}

			LoggingCenter.InteractiveLogger.log(LoggingCenter.REQUEST_RESPONSE, "reshape [instance] " + GetHashCode ());
			
			// start reshape sub-task
			LayoutActionCenter.Action action = LayoutActionCenter.Reshaper;
			// The requirements dictionary goes to the Reshaper action unchanged, and its Result is
			// the method's response.
			action.init(myGraph, reshapedElements, requirements);
			action.doAction();
			myGraph.fireContentChanged();
			
			return (InfoStore) action.Result;
		}

		/// <summary>
		/// Copies geometry from a store into elements already in myGraph; it also serves as the
		/// write-back step after doLayout and doInitialLayout.
		/// </summary>
		public virtual void selectedGroupUpdated(InfoStore updatedElements)
		{
			if (updatedElements == null) {
				return;
			}
			
			// This buffer is flushed at the end of the method, not in a finally block, so if an
			// exception is thrown the buffer is never logged.
			StringBuilder buffer = LoggingCenter.createBuffer (LoggingCenter.InteractiveLogger, LoggingCenter.REQUEST_RESPONSE);
			
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, "multiple update", buffer);
			LoggingCenter.appendToBuffer (LoggingCenter.StartSimbol, buffer);
			LoggingCenter.appendToBuffer ("--> [in] updated elements = ", updatedElements, buffer);
			LoggingCenter.appendToBuffer ("[instance] " + GetHashCode (), buffer);
			
			// NOTE: now try to update graph in according with incoming store
			
			//	1 -- update source-at-ed vertices positions
			System.Collections.IEnumerator cursorVertexInfo = updatedElements.vertexInfos().GetEnumerator ();
			// Vertices are updated before edges. Infos whose ids are not in myGraph are skipped,
			// so this never adds elements.
			while (cursorVertexInfo.MoveNext())
			{
				VertexInfo vertexInfo = (VertexInfo)cursorVertexInfo.Current;
				Vertex vertex = myGraph.getVertex(vertexInfo.Id);
				if (vertex != null) {
					vertex.getDescriptor().readFrom(vertexInfo);}
			}
			//	2 -- update edges
			System.Collections.IEnumerator cursorEdgeInfo = updatedElements.edgeInfos().GetEnumerator();
			while (cursorEdgeInfo.MoveNext())
			{
				EdgeInfo edgeInfo = (EdgeInfo) (cursorEdgeInfo.Current);
				Edge edge = myGraph.getEdge(edgeInfo.Id);
				// For an edge, both its descriptor and its label descriptors are read, so labels
				// follow the edge geometry from the store.
				if (edge != null) {
					edge.getDescriptor().readFrom(edgeInfo);
					edge.readLabels(edgeInfo.LabelDescriptors);
				}
			}
			
			LoggingCenter.appendToBuffer (LoggingCenter.EndSymbol, buffer);
			LoggingCenter.InteractiveLogger.log (LoggingCenter.REQUEST_RESPONSE, LoggingCenter.clearBuffer (buffer));
		}
		#endregion
		
		/// <summary>
		/// info must be non-null, since its Id is read directly; returns whatever myGraph holds for
		/// that id.
		/// </summary>
		public virtual Edge getEdge(EdgeInfo info) 
		{
			return myGraph.getEdge(info.Id);
		}

	}
}
