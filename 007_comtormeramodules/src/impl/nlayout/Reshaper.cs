using System;
using System.Collections;
using System.Drawing;
using System.Text;

using com.tormera.modules;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.util;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
using static com.tormera.modules.impl.nlayout.LayoutActionCenter;

using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.impl.nlayout.graph.edge;
using static com.tormera.modules.impl.nlayout.util.ObjectPrinter;


namespace com.tormera.modules.impl.nlayout
{
	public class Reshaper : LayoutActionCenter.Action
	{

		private Graph myGraph;

		private InfoStore myResponse;

		// the collection keeps all elements that should be moved and replaced 
		// to {id-vertex, vertex-info} and {id-edge, edge-info} pairs
		private InfoStore myElementsToProcess;

		// vectors with elements to move 
		// (id -> graph element) : vector -> hashtable
		// the both lists contain equi-indexed elements 
		// myParallelTranslated -> collection of maps , each map contains parallel-translated elements
		private IList myParallelTranslated;

		// myVectorsForParallelTranslated -> collection of vectors
		private IList myVectorsForParallelTranslated;

		// [vertex infos] -> the collection keeps all elements that should be resized NATIVELY (no  constraints)
		private IList myResizedVertInfos;

		// [vertex infos] -> collection of elements that should be resized while processing constraints
		private IList myResizedAndDelayedVertInfos;

		// [edge infos] -> edges that should be modified
		private IList myReshapedEdgeInfos;

		// collection of id edge to ignore while cascade op
		private IList myEdgeIdsToIgnore;

		// map of vertex id -> edges of <loop> type
		private IDictionary myLoopsToReshape;

		// id of vertex -> reshape instructions
		private IDictionary myInRequirements;

		private StringBuilder myLog;

		public  override Object Result
		{
			get
			{
				// Reading Result hands the response over and nulls it; a second read returns null.
				InfoStore retVal = myResponse;
				myResponse = null;
				return retVal;
			}
		}

		public  override void  init(Object[] initObjects)
		{
			myGraph = (Graph) initObjects[0];
			// if no graph @ backup
			if (myGraph == null)
				return ;
			myElementsToProcess = (InfoStore) initObjects[1];
			myInRequirements = (IDictionary) initObjects[2];
		}

		private void  processRequestedElements(InfoStore requestedElements, GraphSubset backup)
		{
			LoggingCenter.appendToBuffer("init", LoggingCenter.Points, myLog);
			LoggingCenter.appendToBuffer("<-- reshaped elements = ", requestedElements, myLog);

			// order them so parents go before their children
            GraphUtil util = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil;

            var collection = new ArrayList();
            collection.AddRange(requestedElements.vertexInfos());
			LoggingCenter.appendToBuffer("unsorted vert infos: ", myLog == null?"":CollectionUtil.printList(collection, ObjectPrinter.IdedElementPrinter.Printer), myLog);
			// Ordering parents before children is what makes gonnaBeReshaped on a child's parent
			// and the parent-map check in tryToValidate see the parent's decision already.
			util.orderVertices(collection, true);
			LoggingCenter.appendToBuffer("->sorted vert infos: ", myLog == null?"":CollectionUtil.printList(collection, ObjectPrinter.IdedElementPrinter.Printer), myLog);

			Point moveVector = Point.Empty;

			VertexUtil vertexUtil = VertexUtil.getVertexUtil();

            for (int i = 0; i < collection.Count; i++)
            {
                VertexInfo vertInfo = (VertexInfo)collection[i];

                GraphElementId id = vertInfo.Id;
                Vertex vertex = myGraph.getVertex(id);

                if (vertex == null)
                {
                    continue;
                }

                vertex.getDescriptor().Constraints.readFrom(vertInfo.Constraints);
                // no use to reshape side-affixed child which will moved with its parent (+constraints)
                if (vertexUtil.isSideAffixed(vertex.getDescriptor()) && gonnaBeReshaped(vertex.getParent().Id))
                {
                    backup.addTo(vertex, GraphSubset.VERTEX);
                    continue;
                }

                int currentWidth, currentHeight;

                currentWidth = vertex.getDescriptor().Width;
                currentHeight = vertex.getDescriptor().Height;

                bool posIsValid = vertInfo.positionIsValid();
                bool shapeIsCorrect = (!shapeIsGonnaBeChanged(vertex.getDescriptor(), vertInfo));
                bool avoidOverlapping = getAvoidOverlappingInstruction(id);

                LoggingCenter.appendToBuffer("\tvert id = ", id, myLog);
                LoggingCenter.appendToBuffer("is valid = " + posIsValid, myLog);
                LoggingCenter.appendToBuffer("shape is correct = " + shapeIsCorrect, myLog);
                LoggingCenter.appendToBuffer("avoid overlapping  = " + avoidOverlapping, myLog);

                // try to move-resize
                if (posIsValid == false)
                {
                    // An invalid position is accepted only when the parent is already being
                    // translated by exactly the same vector, so the child keeps its relative place
                    // inside the parent. A zero delta never qualifies.
                    posIsValid = tryToValidate(vertInfo, vertex);
                }

                // A vertex is translated as a group only when nothing but its position changes: no
                // overlap avoidance, a valid or validated position, an unchanged compound shape
                // and the same width and height. Anything else goes to a resize list.
                if (avoidOverlapping == false && posIsValid != false && shapeIsCorrect != false &&
                    (vertInfo.Width == currentWidth) && (vertInfo.Height == currentHeight))
                {
                    int dx = vertInfo.X - vertex.getDescriptor().X;
                    int dy = vertInfo.Y - vertex.getDescriptor().Y;

                    if (dx != 0 || dy != 0)
                    {
                        moveVector = new Point(dx, dy);
                        IDictionary addTo = getPTedMapForVector(moveVector);
                        addTo[vertex.Id] = vertex;

                        LoggingCenter.appendToBuffer("--> p t with vector", moveVector, myLog);
                    }
                    else
                    {
                        // Same size and same position means the request is a no-op; removing it
                        // keeps it out of the response collections and the subtree checks below.
                        requestedElements.removeVertexInfo(id); // we have already processed it, remove; 
                        LoggingCenter.appendToBuffer("--> removed", myLog);
                    }
                }
                else
                {
                    if (posIsValid)  // add to direct reshape
                    {
                        addToDirectReshape(vertInfo);
                        LoggingCenter.appendToBuffer("--> add to direct reshape ", myLog);
                    }
                    else             // the position given can't be used as initial one , reshape later
                    {
                        LoggingCenter.appendToBuffer("--> add to delayed reshape ", myLog);
                        if (myResizedAndDelayedVertInfos == null)
                        {
                            myResizedAndDelayedVertInfos = new ArrayList();
                        }
                        myResizedAndDelayedVertInfos.Add(vertInfo);
                    }
                    // this restriction slightly weakens constraint system - if to move a loop child and its off,
                    // wouldn't be fixed. We can't allow all loop edges to be moved without restriction, since
                    // it would cause a LOT of computation of valid positions for them
                    // in future it'll have to be considered:  when u can parallel translate an element -> check
                    // loop edges on validness ; write a utility method for stating a fact whether a edge is to be rigidly
                    // attached to its start or end point ( the better refactor all accesses to start xor end points)

                    IList incidentEdges = myGraph.getIncidentEdges(id);
                    for (int edgeIndex = 0; edgeIndex < incidentEdges.Count; edgeIndex++)
                    {
                        Edge edge = (Edge)incidentEdges[edgeIndex];
                        if (!edge.Loop) continue;
                        if (requestedElements.containsInfoForEdge(edge.Id)) continue;
                        // system have to refix a position
                        if (myLoopsToReshape == null)
                        {
                            myLoopsToReshape = new Hashtable();
                        }
                        IList inCombine = (IList)myLoopsToReshape[id];
                        if (inCombine == null)
                        {
                            inCombine = new ArrayList();
                            myLoopsToReshape[id] = inCombine;
                        }
                        inCombine.Add(edge);
                    }
                }
            }

			// to all parallel-translated add incident edges ( so we avoid attempt 
			// to update constraints as we are resizing their endpoints ->  the result may be buggered)
			myEdgeIdsToIgnore = new ArrayList(); // InfoStore.EdgeInfo or Edge
			
			if (myParallelTranslated != null)
			{
				// actually, we should also pick subtrees and rigid-groups. so, we will add them too (on 14th feb 2005)

				IDictionary subtreesChildren = new Hashtable();
				ArrayList storageForSubtree = new ArrayList();
                for (int ptIndex = 0; ptIndex < myParallelTranslated.Count; ptIndex++)
                {
                    IDictionary vertexMap = (IDictionary)myParallelTranslated[ptIndex];
                    IDictionary tempMapVerts = subtreesChildren;
                    IEnumerator iterator = vertexMap.Values.GetEnumerator();

                    // subtreesChildren is reused for every vector map; it collects new members
                    // separately because vertexMap cannot be changed while its Values are being
                    // enumerated.
                    tempMapVerts.Clear();
                    while (iterator.MoveNext())
                    {
                        // vertex
                        GraphElement elem = (GraphElement)iterator.Current;
                        storageForSubtree.Clear();
                        util.pickUpSubtreeContent(myGraph, elem.Id, storageForSubtree);
                        // element to storage verts
                        for (int j = 0; j < storageForSubtree.Count; j++)
                        {
                            Vertex vert = (Vertex)storageForSubtree[j];
                            GraphElementId vertId = vert.Id;
                            // if new vert ( not in ptArray why we don't cehck m[v] != null)
                            if ((!vertexMap.Contains(vertId)) && (!requestedElements.containsInfoForVertex(vertId)))
                            {
                                tempMapVerts[vert.Id] = vert;
                            }

                            // pick up rigid group
                            // operation:
                            // 1. take attached edges
                            // 2. check edge
                            // 3. get desired vert
                            // 4. if its not in st to be reshaped -> add subtree content + take its edges
                            IList edges = myGraph.getIncidentEdges(vertId);
                            for (int ei = 0; ei < edges.Count; ei++)
                            {
                                Edge edge = (Edge)edges[ei];
                                // Here we pick up all children accordingly to edges' orientation, 
                                // if some rigid edge is found
                                if (EdgesUtil.edgeIsAccordinglyRigid(edge, edge.startsWith(vertId)))
                                {
                                    Vertex endPoint = (Vertex)edge.getAnotherEndPoint(vertId);
                                    if (!storageForSubtree.Contains(endPoint))
                                    {
                                        util.pickUpSubtreeContent(myGraph, endPoint.Id, storageForSubtree);
                                    }
                                }
                            }
                        }
                    }
                    // merge
                    foreach (DictionaryEntry entry in tempMapVerts)
                    {
                        // Add throws on a duplicate key; the Contains check above and the
                        // dictionary keys of tempMapVerts keep each id unique here.
                        vertexMap.Add(entry.Key, entry.Value);
                    }
                }
				// pick up subtrees and rigid-groups ends
				// new-mod 04.03.2005 - to avoid "edge constraints" onto vertices that can be moved during this op
				for (int i = 0; i < myParallelTranslated.Count; i++)
				{
					IDictionary ptMap = (IDictionary) myParallelTranslated[i];
					IEnumerator edgeIter = myGraph.edges().GetEnumerator();
					while (edgeIter.MoveNext())
					{
						Edge edge = (Edge) edgeIter.Current;
						// An edge whose two endpoints move by the same vector moves rigidly with
						// them. It is put into the map and ignored by the cascade update so its
						// constraints are not recomputed from the endpoints' intermediate
						// positions.
						if (!requestedElements.containsInfoForEdge(edge.Id) && ptMap.Contains(edge.getStart().Id) && ptMap.Contains(edge.getEnd().Id))
						{
							ptMap[edge.Id] = edge;
							myEdgeIdsToIgnore.Add(edge.Id);
						}
					}
				}
			}
			
			// reshaped edge infos
			{
				IEnumerator iter = requestedElements.edgeInfos().GetEnumerator();
				while (iter.MoveNext())
				{
					EdgeInfo info = (EdgeInfo) iter.Current;
					if (myReshapedEdgeInfos == null)
					{
						myReshapedEdgeInfos = new ArrayList();
					}
					myReshapedEdgeInfos.Add(info);
					// Requested edges are also ignored during vertex cascades, since reshapeEdges
					// sets their geometry last and absolutely.
					myEdgeIdsToIgnore.Add(info.Id);
				}
			}
			LoggingCenter.appendToBuffer("[init result]: edge ids to ignore ",myEdgeIdsToIgnore, myLog);
		}

		// the method tries to move the vertex
		private bool tryToValidate(VertexInfo vertInfo, Vertex vertex)
		{
			int dx = vertInfo.X - vertex.getDescriptor().X;
			int dy = vertInfo.Y - vertex.getDescriptor().Y;
			// Zero delta means the position itself is the problem and translating cannot fix it;
			// returning false sends the vertex to the delayed list.
			if (dx == 0 && dy == 0)
				return false;

			Point mv = Point.Empty;
			mv = new Point(dx, dy);
			IDictionary map = getPTedMapForVector(mv);
			if (!map.Contains(vertex.getParent().Id))
				return false;
			return true;
		}

		private bool getAvoidOverlappingInstruction(GraphElementId vertexId)
		{
			if (myInRequirements == null)
				return false;

			Object reshapeInstructions = myInRequirements[vertexId];
			// Only the AVOID_OVERLAPPING flag of a VertexReshapeInstructions entry is read; with
			// no requirements map, or no entry for the id, the answer is false.
			return (reshapeInstructions != null && ((VertexReshapeInstructions) reshapeInstructions).getBoolConstraint(VertexReshapeInstructionConstants.TO_AVOID_OVERLAPPING));
		}

		private void  addToDirectReshape(VertexInfo vertInfo)
		{
			if (myResizedVertInfos == null)
			{
				myResizedVertInfos = new System.Collections.ArrayList();
			}
			myResizedVertInfos.Add(vertInfo);
		}
		
		//tells whether the sizes of the box of nativeVert and info differ
		// different only if only one element is null, or it differ as rectangles
		private bool shapeIsGonnaBeChanged(VertexDescriptor nativeVert, VertexDescriptor info)
		{
			// if it's inter container shapes are never changed
			bool compoundNative = nativeVert.Compound;
			bool compoundDesired = info.Compound;

			// Non-compound descriptors never report a shape change. One compound and one
			// non-compound always do.
			if (!compoundNative && !compoundDesired)
				return false;

			if (compoundNative != compoundDesired) // nonequal - true else false
				return true;
		
			Rectangle nativeBox = nativeVert.Area.getBounds();
			Rectangle desiredBox = info.Area.getBounds();
			
			if (nativeBox.Width != desiredBox.Width || nativeBox.Height != desiredBox.Height)
				return true;
			
			int dx = nativeBox.X - desiredBox.X;
			int dy = nativeBox.Y - desiredBox.Y;
			
			int dnx = nativeVert.X - info.X;
			int dny = nativeVert.Y - info.Y;
			
			// For equal-size boxes the shape differs only if the area's offset from the vertex
			// origin changed. Example: native X=10 with box X=12 against info X=20 with box X=22
			// gives dx=-10 and dnx=-10, so there is no change.
			return ((dx != dnx) || !(dy == dny));
		}

		// id vertex was to be reshaped
		private bool gonnaBeReshaped(GraphElementId vertexId)
		{
			return (containsElementWithId(vertexId, myResizedVertInfos) || containsElementWithId(vertexId, myResizedAndDelayedVertInfos));
		}

		private bool containsElementWithId(GraphElementId vertexId, IList vertInfos)
		{
			if (vertInfos == null)
				return false;
            for (int i = 0; i < vertInfos.Count; i++)
            {
                VertexInfo inf = (VertexInfo)vertInfos[i];
                if (inf.Id.Equals(vertexId))
                {
                    return true;
                }
            }
			return false;
		}
		
		// returns a map with keys graphelementids and values graphelements
		private IDictionary getPTedMapForVector(Point moveVector)
		{
			if (myParallelTranslated == null)
			{
				myParallelTranslated = new ArrayList();
				myVectorsForParallelTranslated = new ArrayList();
			}

			// Point is a value type, so IndexOf matches vectors by coordinates: two vertices
			// requesting the same (dx, dy) share one map and are translated together in one pass.
			int indexInVerts = myVectorsForParallelTranslated.IndexOf(moveVector);
			IDictionary map = null;
			
			// myParallelTranslated and myVectorsForParallelTranslated must always grow together;
			// translate reads them by the same index, so adding to only one list would pair maps
			// with the wrong vector.
			if (indexInVerts == - 1)
			{// create new pair
				
				Point graphIndepedentVector = Point.Empty;
				
				graphIndepedentVector = moveVector;
				
				map = new Hashtable();
				myVectorsForParallelTranslated.Add(graphIndepedentVector);
				myParallelTranslated.Add(map);
			}
			else
			{// obtain an existing one
				map = (IDictionary) myParallelTranslated[indexInVerts];
			}
			
			return map;
		}

		public override void doAction()
		{
			myLog = LoggingCenter.createBuffer(LoggingCenter.InteractiveLogger, 0);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "multiple reshape", myLog);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, myLog);
			
			try
			{
				GraphSubset backup = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset();

				processRequestedElements(myElementsToProcess, backup);

				LoggingCenter.appendToBuffer("strict reshaping", LoggingCenter.Points, myLog);
				
				// reshape verts
				reshape(myResizedVertInfos, backup);
				
				LoggingCenter.appendToBuffer("strict p.translation", LoggingCenter.Points, myLog);
				
				// "paralell translate"
				translate(backup);
				
				// reshape delayed verts
				LoggingCenter.appendToBuffer("delayed reshaping", LoggingCenter.Points, myLog);
				reshape(myResizedAndDelayedVertInfos, backup);
				
				// "paralell translate  after"
				LoggingCenter.appendToBuffer("delayed p.translation", LoggingCenter.Points, myLog);
				translate(backup);
				
				LoggingCenter.appendToBuffer("\nedge reshaping", LoggingCenter.Points, myLog);
				// reshape edges
				reshapeEdges(backup);

				// send the response!!
				myResponse = new InfoStoreImpl();
				// The response is built only from elements recorded in backup under the
				// attribute-change and position-change operations.
				LMAssistant.scanGraphElementsToInfos(backup.getCollection(GraphSubset.VERTEX), backup.getCollection(GraphSubset.EDGE), myResponse);
			}
			finally
			{
				LoggingCenter.appendToBuffer("---> Respone = ", myResponse, myLog);
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, myLog);
				LoggingCenter.InteractiveLogger.log(0, LoggingCenter.clearBuffer(myLog));
				// clear drops the graph and all work lists even when an exception escapes, so a
				// second doAction needs a fresh init.
				clear();
			}
		}

		// consume the response
		private void  reshapeEdges(GraphSubset update)
		{
			if (myReshapedEdgeInfos == null)
				return ;
			LoggingCenter.appendToBuffer("unsorted edges : ", myLog == null?"":CollectionUtil.printList(myReshapedEdgeInfos, ObjectPrinter.IdedElementPrinter.Printer), myLog);
			LayoutAccess.UtilManager.GraphUtil.orderEdges(myReshapedEdgeInfos, true); // make graph indep
			LoggingCenter.appendToBuffer("=>sorted edges : ", myLog == null?"":CollectionUtil.printList(myReshapedEdgeInfos, ObjectPrinter.IdedElementPrinter.Printer), myLog);

			EdgeHelper edgeHelper = HelperService.EdgeHelper;
			MutableBoolean shouldCause = new MutableBoolean(); // shows whether updateConstraints should be invoked
			
			for (int i = 0; i < myReshapedEdgeInfos.Count; i++)
			{
				EdgeInfo info = (EdgeInfo) myReshapedEdgeInfos[i];
				Edge edge = myGraph.getEdge(info.Id);

                if (edge != null)
                {

                    int nativeLabels;
                    // edge might be obsolant after updateConstraints
                    nativeLabels = (edge.Labels == null) ? 0 : edge.Labels.Count;

                    LoggingCenter.appendToBuffer("\n cur info = ", info, myLog);

                    // edge modifications is absolute - shouldCause = false
                    shouldCause.Value = false;
                    edge = edgeHelper.scanEdgeLocationParametersFromInfo(myGraph, info, (myInRequirements == null) ? null : ((EdgeReshapeInstructions)myInRequirements[info.Id]), shouldCause);
                    LoggingCenter.appendToBuffer("edge [scanned]= ", edge, myLog);
                    LoggingCenter.appendToBuffer("should cause update : ", shouldCause, myLog);

                    int newLabels = (edge.Labels == null) ? 0 : edge.Labels.Count;
                    // validate , get shouldCause again
                    edgeHelper.validateEdge(edge, shouldCause);

                    // add to response
                    // move labels if required
                    if (!shouldCause.Value)
                    {
                        // Labels are repositioned here only on the non-cascade path and only when
                        // their count changed.
                        if (newLabels != nativeLabels)
                        {
                            edge.positionLabels();
                        }
                    }
                    LoggingCenter.appendToBuffer("validated edge = ", edge, myLog);

                    if (shouldCause.Value)
                    {
                        CascadeUpdater.update(edge, myEdgeIdsToIgnore, update);
                    }
                    else
                    {
                        update.addTo(edge, GraphSubset.EDGE);
                    }

                }
			}
		}

		private void  translate(GraphSubset update)
		{
			if (myParallelTranslated == null ||
				myParallelTranslated.Count == 0)
				return ;

            GraphUtil graphUtil = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil;
			VertexUtil vertexUtil = VertexUtil.getVertexUtil();

			for (int i = 0; i < myParallelTranslated.Count; i++)
			{
				IDictionary elementsForVector = ((IDictionary) myParallelTranslated[i]);
				Point mv = ((Point) myVectorsForParallelTranslated[i]);
				
				LoggingCenter.appendToBuffer("movement = ",mv, myLog);
				LoggingCenter.appendToBuffer("elements to be moved : ", myLog==null?null:CollectionUtil.printIterator(elementsForVector.Values.GetEnumerator(), null), myLog);
				
				// move elements
				graphUtil.applyParallelTranslation(elementsForVector.Values, mv.X, mv.Y);
				CascadeUpdater.update(elementsForVector.Values.GetEnumerator(), myEdgeIdsToIgnore, update);
				
				LoggingCenter.appendToBuffer("constrainted's validation ",LoggingCenter.Points, myLog);
				IEnumerator iterator = elementsForVector.Values.GetEnumerator();
				while (iterator.MoveNext())
				{
					GraphElement elem = (GraphElement) iterator.Current;

					if (!myGraph.containsVertex(elem.Id))
						continue; // only sa-children must be positioned

					Vertex vert = (Vertex)elem;
                    VertexDescriptor vertInfo = vert.getDescriptor();
					if (vertexUtil.isSideAffixed(vertInfo))
					{
						int oldX = vertInfo.X, oldY = vertInfo.Y;
						LoggingCenter.appendToBuffer(" vert id = ",vert.Id, myLog);
						vertexUtil.positionSideAffixedVertex(vert, myGraph, false, update);
						// update rigid-attached edges only
						if (vertInfo.X != oldX || vertInfo.Y != oldY)
						{
							// A null ignore list lets every edge of the re-placed child update.
							CascadeUpdater.update(vert, (IList) null, update);
						}
						LoggingCenter.appendToBuffer("(" + oldX + "," + oldY + ") -> (" + vertInfo.X + "," + vertInfo.Y + ")", myLog);
					}
				}
			}
			
			// Both lists are emptied so the second translate in doAction handles only groups
			// queued after the first one.
			myParallelTranslated.Clear();
			myVectorsForParallelTranslated.Clear();
		}

		//implementation for wave-like reshaping
		private void  reshape(IList toReshape, GraphSubset update)
		{
			if (toReshape == null)
				return ;
			VertexHelper vertexHelper = HelperService.VertexHelper;
			VertexUtil vertexUtil = VertexUtil.getVertexUtil();
			
			IList sideAffixedChildren = new ArrayList();
			IList children = new ArrayList();

			for (int i = 0; i < toReshape.Count; i++)
			{
				VertexInfo vertInfo = (VertexInfo) toReshape[i];
				
				LoggingCenter.appendToBuffer("vertex id = " , vertInfo.Id, myLog);
				
				Vertex vertex = myGraph.getVertex(vertInfo.Id);
				
				sideAffixedChildren.Clear();
				vertexUtil.getSideAffixedChildren(vertex, myGraph, sideAffixedChildren);

				children.Clear();
				for (int index = 0; index < sideAffixedChildren.Count; index++)
				{
					Vertex child = (Vertex)sideAffixedChildren[index];
					// Each child's position before the resize is kept by index, so its shift can
					// be measured after the parent stretches.
					children.Add(child.getPositionTo(Point.Empty));
				}

                LoggingCenter.appendToBuffer("[sa-children]:", myLog==null?null:CollectionUtil.printList(sideAffixedChildren, ObjectPrinter.IdedElementPrinter.Printer), myLog);
				// These bounds are taken before scanning the new location, because the loop
				// validation, the stretching and the rigid-edge vectors all compare old against
				// new.
				Rectangle bounds = vertex.getBoundsTo(System.Drawing.Rectangle.Empty);
				vertexHelper.scanVertexLocationParametersFromInfo(myGraph, vertInfo, getAvoidOverlappingInstruction(vertInfo.Id));

				/// loops  revalidating 
				if (myLoopsToReshape != null)
				{
					IList loops = (IList) myLoopsToReshape[vertInfo.Id];
					if (loops != null)
					{
						Rectangle newR = vertex.getBoundsTo(Rectangle.Empty);
						for (int li = 0; li < loops.Count; li++)
						{
							Edge loop = (Edge) loops[li];
							LoopBody.validateLoopOnVertexResize(bounds, newR, loop);
						}
					}
				}

				//stretch sa-vertices
				vertexUtil.stretchSideAffixedVertices(vertex, myGraph, bounds, update);

				IDictionary storage = new Hashtable();
				for (int index = 0; index < children.Count; index++)
				{
					Vertex child = (Vertex)sideAffixedChildren[index];
					cascadeUpdateVertex(child, update);

					// move attached rigid-tree 
					storage.Clear();
					pickUpRigidGroup(child.Id, storage);
					if (storage.Count == 0)
					{
						continue;
					}
					// Point is a struct, so this changes only a local copy: the shift is new minus
					// old. Example: old (40,10) and new (55,10) gives a shift of (15,0).
					Point movement = ((Point) children[index]);
					movement.X = child.getDescriptor().X - movement.X;
					movement.Y = child.getDescriptor().Y - movement.Y;
					// good shift - there's a need to update 
					if ((movement.X != 0 || movement.Y != 0))
					{
						LoggingCenter.appendToBuffer("[sa-rigid group]" , myLog==null?null:CollectionUtil.printIterator(storage.Values.GetEnumerator(), ObjectPrinter.IdedElementPrinter.Printer), myLog);
						LoggingCenter.appendToBuffer("[move vertex for sa-rigid group]" ,movement, myLog);
						// add tree 2 PTed
						IDictionary ptedStorage = getPTedMapForVector(movement);
						IEnumerator entryIterator = storage.GetEnumerator();
						while (entryIterator.MoveNext())
						{
							DictionaryEntry entry = (DictionaryEntry) entryIterator.Current;
							// The indexer keeps one entry per key in the shared vector map, for
							// example when two children move by the same shift and share a rigid
							// neighbour.
							ptedStorage[entry.Key] = entry.Value;
						}
					}
				}

				// -------------------------------------------------------------------------
				// 7.09.2004 -> move really constrainted 
				// op: get the attach of the nearest horizontal edge, check whether a move is required
				// -------------------------------------------------------------------------

				Rectangle bounds2 = vertex.getBoundsTo(Rectangle.Empty);
				IList incEdges = myGraph.getIncidentEdges(vertInfo.Id);
				Point tempVectorW = Point.Empty;
				// The west-side vector is the shift of the top-left corner. The east-side vector
				// adds the size change, giving the bottom-right corner's shift. Example: bounds
				// (0,0,100,50) becoming (10,0,120,50) gives W=(10,0) and E=(30,0).
				tempVectorW = new Point(bounds2.X - bounds.X, bounds2.Y - bounds.Y);
				
				Point tempVectorE = Point.Empty;
				tempVectorE = new Point(tempVectorW.X + bounds2.Width - bounds.Width, tempVectorW.Y + bounds2.Height - bounds.Height);
				
				LoggingCenter.appendToBuffer("[native rigids]" , LoggingCenter.Points, myLog);
				Point p = Point.Empty;
				
				for (int ei = 0; ei < incEdges.Count; ei++)
				{
					Edge edge = (Edge) incEdges[ei];
					
					bool isStart = edge.startsWith(vertInfo.Id);
					if (!EdgesUtil.edgeIsAccordinglyRigid(edge, isStart))
						continue;
					
					LoggingCenter.appendToBuffer("\nedge id = " , edge.Id, myLog);

                    Point attachPoint = isStart ? edge.Body.StartAttach : edge.Body.EndAttach;
					LoggingCenter.appendToBuffer("attach = " , attachPoint, myLog);
					if (attachPoint.IsEmpty)
						continue;
					
					// speed up, the find the nearest side
					sbyte side = BoxInfo.getSidePointBelongs(bounds, attachPoint);
					// remove side CENTER
					if ((int) side == BoxInfo.CENTER)
						side = BoxInfo.EAST;
					LoggingCenter.appendToBuffer("side = " , BoxInfo.getSideName(side), myLog);

					// constant coordinates
					bool constCoordGlobal = BoxInfo.getSideConstantCoordinate(side);
					p = Point.Empty;

                    int coordinate = BoxInfo.getPointCoordinate(BoxInfo.sideIsFar(side) ? tempVectorE : tempVectorW,
                                                                constCoordGlobal);
					BoxInfo.setPointCoordinate(ref p, coordinate, constCoordGlobal);
					
					// constrained coordinate
                    LineSegment newSide = BoxInfo.getSideLineTo(bounds2, side, new LineSegment());
					int oldCoord = BoxInfo.getPointCoordinate(attachPoint, !constCoordGlobal);
					// Along the side, the attach point keeps its coordinate but is clamped to the
					// new side's extent. The difference becomes the other part of the move vector
					// for the rigid group.
					int adjustCoord = (int) (System.Math.Max(System.Math.Min(oldCoord , newSide.Max), newSide.Min));
					BoxInfo.setPointCoordinate(ref p, adjustCoord - oldCoord, !constCoordGlobal);

                    LoggingCenter.appendToBuffer("move vector  = ", p, myLog);

                    if (p.X != 0 || p.Y != 0)
                    {
                        IDictionary ippm = getPTedMapForVector(p);
                        addToRigidGroup(edge, ippm);
                    }
				}

				// cascade update
				cascadeUpdateVertex(vertex, update);
			}
		}

		/// <summary> 
		/// invokes update constraints on edges and vertices that are incidentes with the  paassed vertex 
		/// </summary>
		private void  cascadeUpdateVertex(Vertex nativeVertex, GraphSubset update)
		{
			// needed for cascade update for rigids, as when a vert is resized , its compound edges are updated already
			// and we have to prevent re-updating them
			int attachedEdges = 0;
			
			//incoming
			IList edges = myGraph.getIncomingEdges(nativeVertex.Id);

            for (int edgeIndex = 0; edgeIndex < edges.Count; edgeIndex++)
            {
                Edge edge = (Edge)edges[edgeIndex];
                if (edge.Loop)
                    continue;
                if (edge.Body.endSegmentIsAttached(null))
                {
                    attachedEdges++;
                    myEdgeIdsToIgnore.Add(edge.Id);
                }
            }
			
			//outgoing
			edges = myGraph.getOutgoingEdges(nativeVertex.Id);
      for (int edgeIndex = 0; edgeIndex < edges.Count; edgeIndex++)
      {
        Edge edge = (Edge) edges[edgeIndex];
        if (edge.Loop)
          continue;
        if (edge.Body.startSegmentIsAttached(null))
				{
					attachedEdges++;
					myEdgeIdsToIgnore.Add(edge.Id);
				}
      }

			CascadeUpdater.update(nativeVertex, myEdgeIdsToIgnore, update);
			
			// restore ignore list
			for (int i = 0; i < attachedEdges; i++)
			{
				// This pops from the end, which assumes CascadeUpdater leaves the list length
				// unchanged.
				myEdgeIdsToIgnore.RemoveAt(myEdgeIdsToIgnore.Count - 1);
			}
		}

		// picks up a tree in straight or direct direction beginning from the given vert 
		// @param storage - <GraphElementId, GraphElement> map
		private void  pickUpRigidGroup(GraphElementId rootId, IDictionary storage)
		{
			IList edges = myGraph.getIncidentEdges(rootId);
			
			for (int i = 0; i < edges.Count; i++)
			{
				addToRigidGroup((Edge) edges[i], storage);
			}
		}

		private void  addToRigidGroup(Edge edge, IDictionary storage)
		{
			ConstraintSet constraintSet = edge.getDescriptor().Constraints;
            // Only edges with the REFIXING flag set can carry a rigid group.
            if (!constraintSet.getBoolConstraint(EdgeConstraints.RIGID))
            {
                return;
            }

            bool isRigid = false;
			Vertex opposite = null;
			
			// The start-rigid test is checked first, so an edge rigid at both ends pulls its end
			// vertex.
			if (EdgesUtil.edgeIsAccordinglyRigid(edge, true))
			{
				isRigid = true;
                opposite = (Vertex) edge.getEnd();
			}
			else if (EdgesUtil.edgeIsAccordinglyRigid(edge, false))
			{
				isRigid = true;
                opposite = (Vertex)edge.getStart();
			}
			
			if (isRigid)
			{
				storage[edge.Id] = edge;

                if (myEdgeIdsToIgnore == null)
                {
                    myEdgeIdsToIgnore = new ArrayList();
                }
                myEdgeIdsToIgnore.Add(edge.Id);

				// obtain rigids at another end
				storage[opposite.Id] = opposite;
				
				// Loops on the pulled vertex move with it and are ignored in cascades, so they are
				// not recomputed from the vertex's position before it is translated.
				IList incidentLoops = myGraph.getIncidentLoopEdges(opposite.Id);
				for (int i = 0; i < incidentLoops.Count; i++)
				{
					Edge e = (Edge) incidentLoops[i];
					storage[e.Id] = e;
					myEdgeIdsToIgnore.Add(e.Id);
				}
			}
		}

		private void  clear()
		{
			myGraph = null;
			myLog = null;
			myElementsToProcess = null;

			myParallelTranslated = null;
			myVectorsForParallelTranslated = null;
			myResizedVertInfos = null;
			myResizedAndDelayedVertInfos = null;
			myReshapedEdgeInfos = null;
			myEdgeIdsToIgnore = null;
			myLoopsToReshape = null;
			myInRequirements = null;
		}
	} // end of class Reshaper
}
