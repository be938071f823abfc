/*
 * Lays out a graph in layers: it splits the graph into connected components and gives each vertex
 * a layer by a depth-first walk from the vertex with the most hierarchical edges. It then cuts
 * edges spanning several layers into bends, reorders each layer to reduce crossings, and hands the
 * result to a Coordinator for coordinates and edge routes. The stages share the Hashtable and list
 * fields, each reading what the one before built, so doLayout must call them in its fixed order.
 * Per-run state is dropped by clear() after each run that reaches the layout stages, while the
 * Coordinator instance is kept and reused.
 */
using System;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.uml;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.alg.sugiyama {

	public class SugiyamaAlgorithm : Algorithm {
		private Graph myGraphRO;
		/// <summary>
		/// Set on each run from the diagram type; when true, outgoing edges instead of incoming
		/// ones pick the root and move vertices up a layer.
		/// </summary>
		private bool myDirectiveToInverseHierarchy;
		private int myCCAmount;
		private System.Collections.IList myCcs;  // ArrayList<ArrayList<Vertex>>
		internal System.Collections.Hashtable myOutEdges; // Hashtable<Vertex, ArrayList<Edge>>
		internal System.Collections.Hashtable myInEdges; // Hashtable<Vertex, ArrayList<Edge>>
		/// <summary>
		/// Every vertex gets an entry; it holds the vertex's loop edges only when the vertex has
		/// both incoming and outgoing edges, otherwise an empty list.
		/// </summary>
		internal System.Collections.Hashtable myLoopEdges; // Hashtable<Vertex, ArrayList<Edge>> hack for empty edges only
		internal System.Collections.Hashtable myVertexToLayeredMap; // Hashtable<Vertex, Layered>
		/// <summary>
		/// One SortedList per component, at the same index as in myCcs; keys are MutableInteger
		/// layer numbers, values are lists of Vert and Bend objects whose NoAtLayer equals their
		/// index in that list.
		/// </summary>
		private System.Collections.IList myLayeredObjects; // ArrayList<SortedList List<Layered>> which is Hashtable<Integer, List<Layered>>
		/// <summary>
		/// Only edges spanning more than one layer get an entry; its list holds the bends in order
		/// from the start layer towards the end layer.
		/// </summary>
		internal System.Collections.Hashtable mySlicedEdges; // Hashtable<Edge, List<Bend>>
		/// <summary>
		/// Along each chain of start, bends and end, lower neighbours hold the objects on the next
		/// larger layer number and upper neighbours those on the next smaller one; lists are kept
		/// sorted by NoAtLayer.
		/// </summary>
		internal System.Collections.Hashtable myLayeredToUpperNeighbours; // Hashtable<Layered, List<Layered>>
		internal System.Collections.Hashtable myLayeredToLowerNeighbours; // Hashtable<Layered, List<Layered>>
		/// <summary>
		/// Edges whose two endpoints share a layer, keyed by the endpoint with the smaller
		/// NoAtLayer.
		/// </summary>
		internal System.Collections.Hashtable myLayeredToLyingEdgesMap; // Hashtable<Layered, List<Edge>>

		private Coordinator myCoordinator;

		public virtual bool doLayout(ManagerRequest request, ManagerResponse response) {
			// Returns false before any state is built when there is no request or the graph is
			// null or empty.
			if(request == null) return false;

			// scan
			myGraphRO = request.Graph;
			if(myGraphRO == null || myGraphRO.Empty) return false;

			// Must run before prepareGraphInformation, because fillIncidenes reads
			// myDirectiveToInverseHierarchy to choose which incidence count selects each root.
			scanRequestInstructionsAndInitServices(request);

			// layout
			try {
				// topology
				prepareGraphInformation();  // tests graph, creates myInEdges, myOutEdges, myCCAmount, myCCs, ... Hashtable

				// layerring
				layer(); // myLayreds <list <list <layered>>, positin=>layered

				// ordering
				orderLayers(); 

				// coordination
				positionVertices(); // x= y=
				positionEdges(); // bends+ptrs = exists? pos=

				// output
				response.Graph = myGraphRO;
				// The response gets the same graph object that was laid out; the finally block
				// runs clear() on success and on exceptions alike.
				return true;
			} finally
			{
				// clear for gc
				clear();
			}
		}

		private void scanRequestInstructionsAndInitServices(ManagerRequest request) {
			DiagramType diagramType = request.DiagramType;
			// Constraint index 1 of the diagram type sets the inverse directive; a missing diagram
			// type means false.
			myDirectiveToInverseHierarchy = diagramType != null && diagramType.getConstraints().getBoolConstraint(1);

			// The Coordinator is created on the first run and reused; its options, print options
			// and visible area proportion are set again on every run.
			if(myCoordinator == null) myCoordinator = new Coordinator(this);
			myCoordinator.scanCoordinatorInstructions(request.PropertyManager);
			myCoordinator.PrintOptions = request.PrintOptions;

			myCoordinator.VisibleAreaPropertion = request.VisibleAreaProportion;
		}

		private void prepareGraphInformation() {
			// Builds the incidence maps for all vertices and, per component, a vertex list whose
			// element 0 becomes the layering root. The root is the vertex with the highest
			// hierarchical incidence, and the first one wins ties because the comparison is
			// strict. Example: incidences A 0, B 3, C 3 in that order give root B and the list B,
			// A, C.
			TopologyManager topologyManager = LayoutAccess.UtilManager.TopolotyManager;
			// phase 1 : edges without loops and bidirected handling
			// decompose into CCs
			System.Collections.IList source = topologyManager.getConnectedComponentsVertexContents(myGraphRO);
			myCCAmount = source.Count;
			myCcs = new System.Collections.ArrayList();
			myOutEdges = new System.Collections.Hashtable();
			myInEdges = new System.Collections.Hashtable();
			myLoopEdges = new System.Collections.Hashtable();
			for(int i = 0; i < myCCAmount; i++) {
				// list of vertices for current CC
				System.Collections.IList ccVertices = new System.Collections.ArrayList();
				myCcs.Add(ccVertices);

				System.Collections.IList ccIds = (System.Collections.IList) source[i];
				// int.MinValue makes the first vertex the initial candidate even when its
				// incidence is zero.
				int maxIncidence = int.MinValue;
				int rootNo = -1;
				for(int j = 0; j < ccIds.Count; j++) {
					// add vertex to CC
					Vertex vertex = myGraphRO.getVertex((GraphElementId) ccIds[j]);
					ccVertices.Add(vertex);

					int incidence = fillIncidenes(vertex);
					if(incidence > maxIncidence) {
						maxIncidence = incidence;
						rootNo = j;
					}
				}
				// switch the element with the maximum incidence with element 0 => favouratism
				object root = ccVertices[rootNo];
				ccVertices.RemoveAt(rootNo);
				ccVertices.Insert(0, root);
			}
		}

		/// <summary>
		/// Returns the list stored under keyObject, creating and storing an empty ArrayList on
		/// first access, so callers can add to it without null checks.
		/// </summary>
		internal virtual System.Collections.ArrayList getOrCreate(System.Object keyObject, System.Collections.IDictionary storage, bool inane) {
			System.Collections.ArrayList returnList = (System.Collections.ArrayList) storage[keyObject];
			if(returnList == null) {
				returnList = inane ? new System.Collections.ArrayList() : new System.Collections.ArrayList();
				storage[keyObject] = returnList;
			}
			return returnList;
		}

		/// <summary>
		/// Records the vertex's non-loop incoming and outgoing edges in myInEdges and myOutEdges
		/// and its loop edges in myLoopEdges. It returns the number of hierarchical incoming edges,
		/// or of outgoing ones under the inverse directive.
		/// </summary>
		private int fillIncidenes(Vertex vertex) {
			GraphElementId vid = vertex.Id;
			System.Collections.IList inEdges = myGraphRO.getIncomingEdges(vid);
			System.Collections.IList outEdges = myGraphRO.getOutgoingEdges(vid);
			// Loop edges are fetched only when the vertex has both incoming and outgoing edges;
			// otherwise an empty list is stored.
			bool emptyLoop = inEdges.Count == 0 || outEdges.Count == 0;
			System.Collections.IList loopEdges = emptyLoop ? new System.Collections.ArrayList() : myGraphRO.getIncidentLoopEdges(vid);

			int outputIncidence = fillIncidences(outEdges, vertex, myOutEdges);
			int inputIncidence = fillIncidences(inEdges, vertex, myInEdges);
			getOrCreate(vertex, myLoopEdges, emptyLoop).AddRange(loopEdges);
			if(!myDirectiveToInverseHierarchy) {
				// input <-> hierarchical => returninginputinfluence
				return inputIncidence;
			} else {
				// output <-> hierarchical => returning outputinfluence
				return outputIncidence;
			}
		}

		/// <summary>
		/// Appends each non-loop edge to the vertex's list in map and counts the hierarchical ones.
		/// A vertex with only loops or no edges still gets an empty list, so later lookups in
		/// layerCCFrom and sliceEdges never get null.
		/// </summary>
		private int fillIncidences(System.Collections.IList edgesToAdd, Vertex vertex, System.Collections.Hashtable map) {
			System.Collections.IList edges = null;
			int hierarchical = 0;
			for(int k = 0; k < edgesToAdd.Count; k++) {
				Edge e = (Edge) edgesToAdd[k];
				// omit loops
				if(e.Loop) continue;

				if(edges == null) {
					edges = getOrCreate(vertex, map, false);
					map[vertex] = edges;
				}

				edges.Add(e);
				// hierarchical incidence assessing
				if(edgeIsHierarchical(e)) hierarchical++;
			}
			// emtpy vertex
			if(edges == null) {
				map[vertex] = new System.Collections.ArrayList();
			}
			return hierarchical;
		}

		private bool edgeIsHierarchical(Edge edge) {
			// Bool constraint 1 of the edge descriptor marks the edge hierarchical; only such
			// edges move their far endpoint to another layer.
			return edge.getDescriptor().Constraints.getBoolConstraint(1);
		}

		/// <summary>
		/// For each component, layers the vertices from its root into a new SortedList and then
		/// cuts long edges. sliceEdges needs every vertex of the component layered first, because
		/// it looks up both endpoints in myVertexToLayeredMap.
		/// </summary>
		private void layer() {
			myVertexToLayeredMap = new System.Collections.Hashtable();
			myLayeredObjects = new System.Collections.ArrayList();
			mySlicedEdges = new System.Collections.Hashtable();

			myLayeredToUpperNeighbours = new System.Collections.Hashtable();
			myLayeredToLowerNeighbours = new System.Collections.Hashtable();

			myLayeredToLyingEdgesMap = new System.Collections.Hashtable();

			for(int i = 0; i < myCCAmount; i++) {
				// iterate through edges, this step processes non-sliced edges and vertices
				// make CC SortedList List<Layered> 
				System.Collections.IList ccVertices = (System.Collections.IList) myCcs[i];
				System.Collections.SortedList layeredCC = new System.Collections.SortedList();
				myLayeredObjects.Add(layeredCC);
				// use recursion
				layerCCFrom((Vertex) ccVertices[0], 0, layeredCC);

				// slice edges
				sliceEdges(ccVertices, i);
			}
		}

		/// <summary>
		/// Depth-first walk: the first visit fixes a vertex's layer and appends it to that layer,
		/// with NoAtLayer set to its index. Along target edges the other end goes one layer up (+1)
		/// if the edge is hierarchical, along counter-target edges one layer down, and otherwise it
		/// stays on the same layer; layer numbers may become negative. Example: root R on layer 0
		/// with a hierarchical incoming edge from X puts X on 1; a hierarchical edge from X to Y,
		/// reached from X's outgoing side, puts Y on 0. Each step changes the layer by at most one,
		/// so a component's layer numbers form a range without gaps.
		/// </summary>
		private void layerCCFrom(Vertex root, int rootLayer, System.Collections.SortedList layerToVertices) {
			// check existance
			if(myVertexToLayeredMap.ContainsKey(root)) return;

			// add transformed vertex
			Vert currentVert = getVert (rootLayer, root);
			myVertexToLayeredMap[root] = currentVert;

			// getMI gives a fresh key object, so the stored key is never one of the mutable lookup
			// buffers.
			System.Collections.IList layer = getOrCreate(getMI(rootLayer), layerToVertices, false);
			currentVert.NoAtLayer = layer.Count;
			layer.Add(currentVert);

			System.Collections.IList targetEdges = getTargetEdges(root);
			for(int i = 0; i < targetEdges.Count; i++) {
				Edge currentEdge = (Edge) targetEdges[i];
				Vertex anotherEP = (Vertex) currentEdge.getAnotherEndPoint(root.Id);
				layerCCFrom(anotherEP, rootLayer + (edgeIsHierarchical(currentEdge)?1:0), layerToVertices);
			}

			System.Collections.IList counterTargetEdges = getCounterTargetEdges(root);
			for(int i = 0; i < counterTargetEdges.Count; i++) {
				Edge counterEdge = (Edge) counterTargetEdges[i];
				Vertex counterAnotherEP = (Vertex) counterEdge.getAnotherEndPoint(root.Id);
				layerCCFrom(counterAnotherEP, rootLayer - (edgeIsHierarchical(counterEdge)?1:0), layerToVertices);
			}
		}

		/// <summary>
		/// Target edges are the incoming edges by default and the outgoing ones under the inverse
		/// directive; counter-target edges are the opposite set.
		/// </summary>
		private System.Collections.IList getCounterTargetEdges(Vertex vertex) {
			return (System.Collections.IList) (myDirectiveToInverseHierarchy?myInEdges[vertex]:myOutEdges[vertex]);
		}

		private System.Collections.IList getTargetEdges(Vertex vertex) {
			return (System.Collections.IList) (myDirectiveToInverseHierarchy?myOutEdges[vertex]:myInEdges[vertex]);
		}

		/// <summary>
		/// Each edge is reached from both of its endpoints, so the edge-level overload must cope
		/// with seeing the same edge twice.
		/// </summary>
		private void sliceEdges(System.Collections.IList cc, int ccNo) {
			// for all vertex layereds
			System.Collections.SortedList layeredCC = (System.Collections.SortedList) myLayeredObjects[ccNo];
			for(int i = 0; i < cc.Count; i++) {
				Vertex vertex = (Vertex) cc[i];
				// input
				sliceEdges((System.Collections.IList) myInEdges[vertex], layeredCC);
				// output
				sliceEdges((System.Collections.IList) myOutEdges[vertex], layeredCC);
			}
		}

		/// <summary>
		/// Edges spanning two or more layers get one Bend per intermediate layer, appended to that
		/// layer, plus a chain of neighbour links from start through the bends to end.
		/// Adjacent-layer edges get only the direct link, and same-layer edges go to the
		/// lying-edges map. Example: start on layer 0 and end on layer 3 give bends on layers 1 and
		/// 2 with noAtEdge 0 and 1, and links 0-1, 1-2, 2-3.
		/// </summary>
		private void sliceEdges(System.Collections.IList edges, System.Collections.SortedList layeredCC) {
			// buffer mutable integer
			MutableInteger layerNumberedMutable = getMI(0);

			for(int i = 0; i < edges.Count; i++) {
				Edge edge = (Edge) edges[i];
				// continue if sliced already
				// an edge might come from 2 places, 1 at input and 1 an output processing
				if(mySlicedEdges[edge] != null) continue;

				Vert startVert = (Vert) myVertexToLayeredMap[edge.getStart()];
				Vert endVert = (Vert) myVertexToLayeredMap[edge.getEnd()];
				int startLayer = startVert.LayerNo;
				int endLayer = endVert.LayerNo;

				// slice or not
				bool noSlice = System.Math.Abs(startLayer - endLayer) <= 1;

				System.Collections.IList slicedEdge = null; // List<Bend>

				// instantiate container for bends
				if(!noSlice) {
					slicedEdge  = new System.Collections.ArrayList();
					mySlicedEdges[edge] = slicedEdge;
				}

				// edge between same layers
				if(startLayer == endLayer) {
					int startNumber = startVert.NoAtLayer;
					int endNumber = endVert.NoAtLayer;

					// leftmost vertex
					Vert leftVert = startNumber < endNumber ? startVert : endVert;

					// get/creater lying edges container
					System.Collections.IList lyingEdgesContainer = getOrCreate(leftVert, myLayeredToLyingEdgesMap, false);
                    if(!lyingEdgesContainer.Contains(edge)) addAndKeepSorting(lyingEdgesContainer, edge, leftVert);
					continue;
				}

				// calc step
				int step = startLayer < endLayer ? 1 : -1;
				int noAtEdge = 0;

				for(int l = startLayer + step; l != endLayer; l = l + step) {
					// instantiate
					Bend bend = getBend(l, edge, noAtEdge);
					// set no at layer, need intermediate buffer
					layerNumberedMutable.Value = l;
					// This intermediate layer always exists, because a component's layer numbers
					// have no gaps.
					System.Collections.IList bendLyingLayer = (System.Collections.IList) layeredCC[layerNumberedMutable];
					// Appending keeps NoAtLayer equal to the bend's index in its layer.
					bend.NoAtLayer = bendLyingLayer.Count;

					// set bend edge
					slicedEdge.Add(bend);
					// maintain layer, no need for slicedging because we can directly create edge list instace and add bend here
					bendLyingLayer.Add(bend);

					noAtEdge++;
				}

				// pointers and neigbours
				Layered layered = (Layered) myVertexToLayeredMap[edge.getStart()];
				// Links are made from start to end: when moving to larger layer numbers, the next
				// object goes into the current one's lower list and the current one into the next
				// one's upper list; when moving to smaller numbers the two maps swap roles.
				System.Collections.IDictionary downStorage = startLayer < endLayer ? myLayeredToLowerNeighbours : myLayeredToUpperNeighbours;
				System.Collections.IDictionary upStorage = startLayer < endLayer ? myLayeredToUpperNeighbours : myLayeredToLowerNeighbours;
				// iterate over bends, creating pointers
				if (slicedEdge != null) {
					for(int j = 0; j < slicedEdge.Count; j++) {
						Layered next = (Layered) slicedEdge[j];
						// establish relation
						addAndKeepSorting(getOrCreate(layered,  downStorage, false), next);
						addAndKeepSorting(getOrCreate(next, upStorage, false), layered);
						layered = next;
					}
				}

				// For an edge without bends, layered is still the start vertex, so this links the
				// two endpoints directly.
				Layered endLayered = (Layered) myVertexToLayeredMap[edge.getEnd()];
				// establish relation
				addAndKeepSorting(getOrCreate(layered,  downStorage, false), endLayered);
				addAndKeepSorting(getOrCreate(endLayered, upStorage, false), layered);
			}
        }

		/// <summary>
		/// Inserts toBeAdded before the first element with a larger NoAtLayer, keeping the list
		/// sorted, and returns without inserting when an equal element is met first. Example:
		/// NoAtLayer values 0, 2, 5 plus 3 give 0, 2, 3, 5.
		/// </summary>
		private void addAndKeepSorting(System.Collections.IList layer, Layered toBeAdded) {
			int i;
			// for the given layer
			int toBeAddedNoAtLayer = toBeAdded.NoAtLayer;
			// find position
			for(i = 0; i < layer.Count; i++) {
				Layered inList = (Layered) layer[i];

				// equal avoid duplication
				if(toBeAdded.Equals(inList)) return;

				// add to list
				if(inList.NoAtLayer > toBeAddedNoAtLayer) break;
			}
			layer.Insert(i, toBeAdded);
		}

        /// <summary>
        /// Inserts the edge before the first stored edge whose far endpoint from guide, looked up
        /// in myVertexToLayeredMap, has a larger NoAtLayer than guide; with no such edge it goes to
        /// the end.
        /// </summary>
        private void addAndKeepSorting(System.Collections.IList edges, Edge edge, Vert guide)
		{
			int i;
			// for the given layer
			for(i = 0; i < edges.Count; i++) {
				Edge inList = (Edge) edges[i];
				// compare according to the number at layer
				Vert current = (Vert) myVertexToLayeredMap[inList.getAnotherEndPoint(guide.VertexRO.Id)];
				// add to list
				if(current.NoAtLayer > guide.NoAtLayer) break;
			}
			edges.Insert(i, edge);
		}

		/// <summary>
		/// Crossing reduction per component: each repetition sweeps from the last key's layer value
		/// up to the first key's, ordering each layer against the next larger one, then back down,
		/// ordering against the next smaller one. It runs at most four times the component's vertex
		/// count and stops early after four repetitions in a row in which order found no candidate.
		/// Example: 5 vertices allow 20 repetitions.
		/// </summary>
		private void orderLayers() {
			for(int i = 0; i < myCCAmount; i++) {
				System.Collections.IList ccVertices = (System.Collections.IList) myCcs[i];
				System.Collections.SortedList layeredCC = (System.Collections.SortedList) myLayeredObjects[i];

				// number of layers to start from
				MutableInteger layerNo = getMI(-113);
				MutableInteger guideNo = getMI(-114);
				// A single-layer component skips both sweeps, so it stops after four empty
				// repetitions.
				int lowest = ((MutableInteger)layeredCC.GetKey(layeredCC.Count - 1)).Value;
				int highest = ((MutableInteger)layeredCC.GetKey(0)).Value;

				// if no changes occured R2 of BB
				int noChangesCounter = 0;
				// repeat this loop 4 * noOfNodes
				int attempts = ccVertices.Count * 4;
				for(int repetition = 0; repetition < attempts; repetition++) {
					// no changes during loop
					bool noChanges = true;

					// up sweeping
					for(int j = lowest; j < highest; j++) {
						// changable layer
						layerNo.Value = j;
						// guide layer
						guideNo.Value = j + 1;

						System.Collections.IList layer = (System.Collections.IList) layeredCC[layerNo];
						System.Collections.IList guide = (System.Collections.IList) layeredCC[guideNo];
						// order
						if(order(layer, guide, true)) noChanges = false;
					}

					// down sweeping
					for(int j = highest; j > lowest; j--) {
						// changable layer
						layerNo.Value = j;
						// guide layer
						guideNo.Value = j - 1;

						System.Collections.IList layer = (System.Collections.IList) layeredCC[layerNo];
						System.Collections.IList guide = (System.Collections.IList) layeredCC[guideNo];
						// order
						if(order(layer, guide, false)) noChanges = false;
					}

					// count unchanging iterations
					if(noChanges) noChangesCounter++;
					else noChangesCounter = 0;

					// if no changes in loop break to closing R2BB condition
					if(noChangesCounter == 4) break;
				}
			}
		}

		/// <summary>
		/// Picks one element of changableLayer to move. For each element with neighbours in the
		/// guide layer, it counts the pairs of a guide element and one of that guide element's
		/// neighbours lying on opposite sides of index i, scanning guide elements before the first
		/// neighbour and after the last. It weights the count by the element's neighbour count and
		/// keeps the strictly highest positive score. The winner moves to the position of the
		/// neighbour found last on the side with more pairs. Returns true whenever a winner was
		/// found, even if it already sits at that position.
		/// </summary>
		private bool order(System.Collections.IList changableLayer, System.Collections.IList guideLayer, bool orderDown) {
			// Ordering down uses lower neighbours, which lead into the guide layer, and the
			// guide's upper neighbours, which lead back into this layer; ordering up uses the
			// reverse.
			System.Collections.IDictionary currentNeighsStorage = orderDown ? myLayeredToLowerNeighbours : myLayeredToUpperNeighbours;
			System.Collections.IDictionary relevantNeighsStorage = orderDown ? myLayeredToUpperNeighbours : myLayeredToLowerNeighbours;

			Layered bestChangable = null;
			int bestSave = 0;
			int bestThreshold = -1;

			for(int i = 0; i < changableLayer.Count; i++) {
				Layered currentLayered = (Layered) changableLayer[i];
				System.Collections.IList currentNeighs = (System.Collections.IList) currentNeighsStorage[currentLayered];
				if(currentNeighs == null || currentNeighs.Count == 0) continue;

				// current layered informations
				int noOfNeighbours = currentNeighs.Count;
				// Neighbour lists are sorted by NoAtLayer, so these are the leftmost and rightmost
				// neighbour positions.
				int firstNeighbourInRelevantLayerNo = ((Layered)currentNeighs[0]).NoAtLayer;
				int lastNeighbourInRelevantLayerNo = ((Layered)currentNeighs[noOfNeighbours - 1]).NoAtLayer;

				// distances
				int upperInterlace = 0;
				int newPosInUpper = -1;
				// from first neighbour to the beginning
				for(int j = firstNeighbourInRelevantLayerNo - 1; j >= 0; j--) {
					Layered guide = (Layered) guideLayer[j];
					System.Collections.IList guideNeighs = (System.Collections.IList) relevantNeighsStorage[guide];
					// A guide element without a neighbour list ends the scan on that side.
					if(guideNeighs == null) break;

					for(int k = 0; k < guideNeighs.Count; k++) {
						Layered guideNeigh = (Layered) guideNeighs[k];
						if((guide.NoAtLayer < i) != (guideNeigh.NoAtLayer < i)) {
							upperInterlace++;
							newPosInUpper = guideNeigh.NoAtLayer;
						}
					}
				}

				int downInterlace = 0;
				int newPosInDown = -1;
				// from last neighbour to the end
				for(int j = lastNeighbourInRelevantLayerNo + 1; j < guideLayer.Count; j++) {
					Layered guide = (Layered) guideLayer[j];
					System.Collections.IList guideNeighs = (System.Collections.IList) relevantNeighsStorage[guide];
					if(guideNeighs == null) break;

					// all backwards, because the higher the neighbours the better
					for(int k = guideNeighs.Count - 1; k >= 0; k--) {
						Layered guideNeigh = (Layered) guideNeighs[k];
						if((guide.NoAtLayer > i) != (guideNeigh.NoAtLayer > i)) {
							downInterlace++;
							newPosInDown = guideNeigh.NoAtLayer;
						}
					}
				}

				// save => interlace times by ammount greates ammount
				int saved = (upperInterlace + downInterlace) * noOfNeighbours;
				// change maximum if there is some gain and is better then before
				if(saved > bestSave) {
					bestSave = saved;
					bestChangable = currentLayered;
					// bestThreshold is never -1 here: a positive score means at least one side
					// counted something, and the side chosen is the one with more pairs, or the
					// upper side on a tie, which then has at least one.
					bestThreshold = upperInterlace < downInterlace ? newPosInDown : newPosInUpper;
				}
			}

			// and make improvements, if main loop optimal threshhold reformat new numbers
			if(bestChangable != null && bestChangable.NoAtLayer != bestThreshold) {
				// Shifts the NoAtLayer of the elements between the old and new positions by one,
				// so NoAtLayer still equals the list index after the move. Example: curr 1 and
				// threshold 3 renumber elements 2 and 3 to 1 and 2; the winner is then removed
				// from index 1 and inserted at index 3.
				int curr = bestChangable.NoAtLayer;
				if(curr < bestThreshold) {
					for(int j = curr + 1; j <= bestThreshold; j++) {
						((Layered) changableLayer[j]).NoAtLayer = j - 1;
					}
				} else {
					for(int j = bestThreshold; j <= curr - 1; j++) {
						((Layered) changableLayer[j]).NoAtLayer = j + 1;
					}
				}
				// remove from old place, insert at new place in list and set new number
				changableLayer.RemoveAt(curr);
				changableLayer.Insert(bestThreshold, bestChangable);
				bestChangable.NoAtLayer = bestThreshold;
			}

			return bestChangable != null;
		}

		/// <summary>
		/// Positions each component's layers through the Coordinator, then packCCs places the
		/// components relative to each other using all layered components and the per-component
		/// results.
		/// </summary>
		private void positionVertices() {
			System.Collections.IList ccsVertices = new System.Collections.ArrayList();
			for(int i = 0; i < myCCAmount; i++) {
				System.Collections.SortedList layeredCC = (System.Collections.SortedList) myLayeredObjects[i];
				ccsVertices.Add(myCoordinator.positionVertices(layeredCC));
			}
			myCoordinator.packCCs(myLayeredObjects, ccsVertices);
		}

		private void positionEdges() {
			// remove direct bodies to purge emtpy or shorter edges
			System.Collections.IEnumerator it = myGraphRO.edges().GetEnumerator();
			while(it.MoveNext()) {
				Edge edge = (Edge) it.Current;
				edge.Body.reset(null);
			}

			for(int i = 0; i < myCCAmount; i++) {
				System.Collections.SortedList layeredCC = (System.Collections.SortedList) myLayeredObjects[i];
				myCoordinator.positionEdges(layeredCC);
			}
			myCoordinator.finalizeEdges();
		}
		
		internal virtual Bend getBend(int layerNo, Edge edge, int noAtEdge) {
			Bend bend = new Bend();
			bend.init(layerNo, edge, noAtEdge);
			return bend;
		}

		private Vert getVert(int layerNo, Vertex vertex) {
			Vert vert = new Vert();
			vert.init(layerNo, vertex);
			return vert;
		}

		/// <summary>
		/// Returns a new instance on every call; a key stored in a SortedList must not be changed
		/// afterwards or the sort order breaks.
		/// </summary>
		internal virtual MutableInteger getMI(int i) {
			MutableInteger mutableInteger = new MutableInteger();
			mutableInteger.Value = i;
			return mutableInteger;
		}

		/// <summary>
		/// Drops all per-run maps so the graph can be collected between runs; the Coordinator
		/// object stays and is cleared by its own clear(). myDirectiveToInverseHierarchy is left as
		/// it is because each run sets it again.
		/// </summary>
		private void clear() {
			myGraphRO = null;
			myCCAmount = 0;
			myCcs = null;
			myInEdges = null;
			myOutEdges = null;
			myLoopEdges = null;
			myVertexToLayeredMap = null;
			myLayeredObjects = null;
			mySlicedEdges = null;
			myLayeredToUpperNeighbours = null;
			myLayeredToLowerNeighbours = null;
			myLayeredToLyingEdgesMap = null;

			myCoordinator.clear();
		}
	}
}
