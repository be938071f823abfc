using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.tormera.modules.impl.nlayout.alg.old
{
	using EdgeDescriptor = com.tormera.modules.nlayout.graph.EdgeDescriptor;
	using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
	using LineSegment = com.tormera.modules.nlayout.geometry.LineSegment;
	using Algorithm = com.tormera.modules.nlayout.algorithm.Algorithm;
	using ManagerRequest = com.tormera.modules.nlayout.algorithm.ManagerRequest;
	using ManagerResponse = com.tormera.modules.nlayout.algorithm.ManagerResponse;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Forest = com.tormera.modules.nlayout.graph.Forest;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using DiagramType = com.tormera.modules.nlayout.uml.DiagramType;
	using CoordinateManager = com.tormera.modules.impl.nlayout.alg.old.structure.CoordinateManager;
	using SGraph = com.tormera.modules.impl.nlayout.alg.old.structure.SGraph;
	using SGraphSubset = com.tormera.modules.impl.nlayout.alg.old.structure.SGraphSubset;

using com.tormera.modules.nlayout.uml;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.impl.nlayout.alg.old.structure;
using System.Drawing;
using com.tormera.modules.nlayout.events;


	/// <summary>
	/// Implementation of sugiyama layouter algorithm.
	/// </summary>
	public class SugiyamaAlgorithm : Algorithm
	{
		/// <summary>
		/// Data member responsible for box alignment type.
		/// </summary>
		public static sbyte ourVertexAlignment = Constants.findVertexAlignCorrespondence(Constants.VERTEX_BOX_ALIGN_STRATEGY_OV_DF);

		/// <summary>
		/// Data member responsible for strategy of layout with inheritance relation type.
		/// </summary>
		public static bool ourHierarchyDirection = Constants.findHierarchDirectionCorrespondence(Constants.HIERARCHY_REPRESENTATION_OV_DF);

		/// <summary>
		/// Base graph object.
		/// </summary>
		private Graph myIncomingGraph;
		/// <summary>
		/// Internal base graph object.
		/// </summary>
		private SGraph myInternalGraph;

		/// <summary>
		/// Data member responsible for strategy of sorting vertices in layers type.
		/// </summary>
		private sbyte myLayerOrderingHeuristics;
		/// <summary>
		/// Data member responsible for hybrid layer ordering heuristics type.
		/// </summary>
		private double myHybrilLayerOrderingHeuristicsProportion;
		/// <summary>
		/// Data member responsible for minimzal horizontal distance between boxes in layer.
		/// </summary>
		private int myMinHorizontalDistance;
		/// <summary>
		/// Data member responsible for minimal vertica distance between boxes in layers.
		/// </summary>
		private int myMinVerticalDistance;
		/// <summary>
		/// Flag responsible for printnig.
		/// </summary>
		private bool myIsForPrinting;
		/// <summary>
		/// Data member responsible for sring of page size.
		/// </summary>
		private Size myPrintPageSize;
		/// <summary>
		/// Data member responsible for size of printable field.
		/// </summary>
		private Size myPrintFieldSize;
		/// <summary>
		/// Data member responsible for inherited graph layering tree tendirection.
		/// </summary>
		private bool myDirectiveToInverseHierarchy = false;

		/// <summary>
		/// Data member responsibilr for internal max Y coordinate.
		/// </summary>
		private Point myGlobalAreaBounds;

		/// <summary>
		/// Data member responsible for internal global start coordinates.
		/// </summary>
		private Point myGlobalStartPosition;

		/// <summary>
		/// Constructor initializing internal variables.
		/// </summary>
		public SugiyamaAlgorithm ()
		{
			initInetrnalVaribales();
		}


		/// <summary>
		/// Method responsible for initializing all internal variables values.
		/// </summary>
		private void initInetrnalVaribales()
		{
			myGlobalAreaBounds = new Point(20, -20);
			// The bounds point is passed to checkPosition, which may adjust it before use.
			CoordinateManager.checkPosition(ref myGlobalAreaBounds);

			myGlobalStartPosition = new Point(20, 20);
			CoordinateManager.checkPosition(ref myGlobalStartPosition);
		}

		/// <summary>
		/// Method responsible for scanning user configurable internal variables values.
		///
		/// <P>Gets the current layout options.
		/// </summary>
		private void scanUserEditedVariables()
		{
			myLayerOrderingHeuristics = Constants.findLayerOrderingHeuristicsCorrespondence((string) SugiyamaPropertyProvider.getPropertyValue("option.layout.sugiyama.layerOrderingHeuristics"));
			myHybrilLayerOrderingHeuristicsProportion = (double) SugiyamaPropertyProvider.getPropertyValue("option.layout.sugiyama.hybridProportionParameter");
			myMinHorizontalDistance = (int) SugiyamaPropertyProvider.getPropertyValue("option.layout.sugiyama.minHorizontalDistance");
			myMinVerticalDistance = (int) SugiyamaPropertyProvider.getPropertyValue("option.layout.sugiyama.minVerticalDistance");
			ourVertexAlignment = Constants.findVertexAlignCorrespondence((string) SugiyamaPropertyProvider.getPropertyValue("option.justification"));
			ourHierarchyDirection = Constants.findHierarchDirectionCorrespondence((string) SugiyamaPropertyProvider.getPropertyValue("option.inheritance"));
		}

		/// <summary>
		/// Method reponsible for request scanning.
		/// </summary>
		/// <param name="request">Current request.</param>
		public virtual void scanRequestOptions(ManagerRequest request)
		{
			PrintOptions printOptions = request.PrintOptions;
			// Print corrections apply only when print options are supplied; page and field sizes
			// keep earlier values otherwise.
			myIsForPrinting = !(printOptions == null);
			if (myIsForPrinting)
			{
				myPrintPageSize = printOptions.PageSize;
				myPrintFieldSize = printOptions.FieldSize;
			}

			DiagramType diagramType = request.DiagramType;
			// Constraint 1 of the diagram type inverts the hierarchy for all edges in layering.
			myDirectiveToInverseHierarchy = !(diagramType == null) && diagramType.getConstraints().getBoolConstraint(1);
		}

		/// <summary>
		/// Method performing actual layout on graph.
		/// Uses sugiyama layout algorithm.
		/// </summary>
		/// <param name="request">Current request.</param>
		/// <param name="response">Current response.</param>
		/// <returns>True - layout performed seccussesfully, flase-failure.</returns>
		public virtual bool doLayout( ManagerRequest request, ManagerResponse response)
		{
			if (request == null || response == null)
			{
				return false;
			}
			else
			{
				return doLayoutIteself(request, response, null);
			}
		}

		/// <summary>
		/// Method performing actual layout on graph.
		/// Uses sugiyama layout algorithm.
		/// </summary>
		/// <param name="request">Current request.</param>
		/// <param name="response">Current response.</param>
		/// <param name="graphSubset">GraphSubset to be layouted.</param>
		/// <returns>True - layout performed seccussesfully, flase-failure.</returns>
		private bool doLayoutIteself( ManagerRequest request, ManagerResponse response,  GraphSubset graphSubset)
		{
			if (request == null || response == null)
			{
				return false;
			}

			// The property manager must be set before the user options are read from it.
			SugiyamaPropertyProvider.PropertyManager = request.PropertyManager;
			scanUserEditedVariables();
			scanRequestOptions(request);

			myIncomingGraph = request.Graph;

			// An absent or empty graph yields false and leaves the response untouched.
			if (myIncomingGraph == null || myIncomingGraph.Empty)
			{
			return false;
			}

			if (graphSubset != null)
			{
				myInternalGraph = new SGraph(graphSubset, myIncomingGraph.IdGenerator);
			}
			else
			{
				myInternalGraph = new SGraph(myIncomingGraph);
			}

			// Layering, ordering, X and Y placement, and edge routing each depend on results of
			// the step before.
			layerVerticesDfsTree();
			calculateRelativeVertexPositions();
			calculateAbsoluteVertexPositions();
			calculateEdgePositions();

			// Components are repacked only for screen layout, since moving them would undo the
			// page corrections.
			if (!myIsForPrinting)
			{
				reorganizeCCs();
			}

			response.Graph = myInternalGraph.scanToExternalGraph();

			return true;
		}

		/// <summary>
		/// Method responsible for layering vertices in graph connected components.
		/// </summary>
		private void layerVerticesDfsTree()
		{
			Forest directedDFSingForest = myInternalGraph.getLayeringForest(myDirectiveToInverseHierarchy);

			IEnumerator ccRootsIter = myInternalGraph.CCRootsIterator;
			while (ccRootsIter.MoveNext())
			{
				GraphElementId curCCRootId = ((Vertex) ccRootsIter.Current).Id;
				// Every component root starts at the same minimum layer; processTree may then
				// assign layers below it, which compressComponents is run afterwards to renumber.
				myInternalGraph.setLayerNoToVertex(curCCRootId, myInternalGraph.MinLayerNo);
				processTree(directedDFSingForest.getTree(curCCRootId), curCCRootId);
			}

			myInternalGraph.compressComponents();

			ArrayList longEdges = new ArrayList();
			IEnumerator edgesIter = myInternalGraph.getEdges();
			while (edgesIter.MoveNext())
			{
				Edge curEdge = (Edge) edgesIter.Current;
				GraphElementId startVertexId = curEdge.getStart().Id;
				GraphElementId endVertexId = curEdge.getEnd().Id;
				int startVertexLayerNo = myInternalGraph.getVertexLayerNo(startVertexId);
				int endVertexLayerNo = myInternalGraph.getVertexLayerNo(endVertexId);
				// Edges whose ends are not in adjacent layers, including those inside one layer,
				// are handed to restructureEdges so that every remaining edge links neighbouring
				// layers, which the per-layer ordering relies on.
				if (Math.Abs(startVertexLayerNo - endVertexLayerNo) != 1)
				{
					longEdges.Add(curEdge);
				}
			}

			myInternalGraph.restructureEdges(longEdges);
		}

		/// <summary>
		/// Method responsible for recusively layering vertices accordin to their tree position.
		/// </summary>
		/// <param name="tree">Current tree vertex subset.</param>
		/// <param name="localRootId">Local root Id.</param>
		private void processTree( Tree tree,  GraphElementId localRootId)
		{
			// Leaves end the recursion; the depth grows with the tree height, so very deep trees
			// use matching stack depth.
			if (tree.isLeaf(localRootId))
			{
				return;
			}

			int curRootLayerNo = myInternalGraph.getVertexLayerNo(localRootId);

			IEnumerator childrenIdsIter = tree.getChildrenIds(localRootId);
			while (childrenIdsIter.MoveNext())
			{
				GraphElementId curChildId = (GraphElementId) childrenIdsIter.Current;
				Edge edge = tree.getBindEdge(curChildId);

				int childLayerNo = curRootLayerNo; // temporary field to calculate child layer.
				// Edges flagged by constraint 1, or all edges when the hierarchy is inverted,
				// place the child above or below the parent by edge direction; all other edges
				// always put the child one layer lower.
				if (edge.getDescriptor().Constraints.getBoolConstraint(1) || myDirectiveToInverseHierarchy)
				{
					// child to parent direction of inheritance can be inverse too
					if (edge.startsWith(localRootId) == myDirectiveToInverseHierarchy)
					{
						// characteristic direction of inheritance
						childLayerNo = curRootLayerNo + 1;
					}
					else
					{
						childLayerNo = curRootLayerNo - 1;
					}
				}
				else
				{
					childLayerNo = curRootLayerNo + 1;
				}

				myInternalGraph.setLayerNoToVertex(curChildId, childLayerNo);
				processTree(tree, curChildId);
			}
		}

		/// <summary>
		/// Method responsible for caclulating weights of vertices in connected components in order to reduce number of edge crossings in layers.
		/// </summary>
		private void  calculateRelativeVertexPositions()
		{
			SortedList crossingMinimalOrder = new SortedList();
			for (int i = myInternalGraph.MinLayerNo; i <= myInternalGraph.MaxLayerNo; i++)
			{
				// Each layer's first free position starts at 1; values after this are raised by
				// every component so components never share relative positions.
				crossingMinimalOrder[int.Parse(i.ToString())] = int.Parse("1");
			}

			ArrayList connectedComponentsSortedByCardinality = myInternalGraph.ConnectedComponentsSortedByCardinality;
			for (int i = 0; i < connectedComponentsSortedByCardinality.Count; i++)
			{
				SGraphSubset currentConnectedComponent = (SGraphSubset) connectedComponentsSortedByCardinality[i];
				SortedList layeredColChildCC = myInternalGraph.getLayeredVertexCollectionForCC(currentConnectedComponent.Id);

				IEnumerator layersKeys = layeredColChildCC.Keys.GetEnumerator();
				int[] layersNumbers = new int[layeredColChildCC.Count];
				for (int j = 0; j < layersNumbers.Length && layersKeys.MoveNext(); j++)
				{
					layersNumbers[j] = (int) layersKeys.Current;
				}

				// The start value of the previous count marks that no sweep has run yet, so at
				// least one down-and-up sweep always runs.
				int curCrossingAmount = int.MaxValue;
				int prevCrossingAmount = int.MinValue;

				// Sweeps repeat down and up while the crossing count keeps falling and is above
				// zero; the count must strictly decrease to continue, so the loop always ends.
				while ((prevCrossingAmount == int.MinValue || curCrossingAmount < prevCrossingAmount) && curCrossingAmount != 0)
				{
					for (int j = 0; j < layersNumbers.Length; j++)
					{
						int curLayerNumber = layersNumbers[j];
						int idx = curLayerNumber;
						ArrayList curLayerVertices = (ArrayList) layeredColChildCC[idx];
						for (int k = 0; k < curLayerVertices.Count; k++)
						{
							Vertex curVertex = (Vertex) curLayerVertices[k];
							GraphElementId curVertexId = curVertex.Id;
							// Weights are taken from neighbours already placed in the previous
							// sweep layer, so the layer order of the sweep matters.
							myInternalGraph.setVertexWeight(curVertexId, calculateWeight(curVertexId, true, curLayerNumber));
						}
						sortVertices(curLayerVertices, crossingMinimalOrder);
					}

					for (int j = layersNumbers.Length - 1; j > -1; j--)
					{
						int curLayerNumber = layersNumbers[j];
						int idx = curLayerNumber;
						ArrayList curLayerVertices = (ArrayList) layeredColChildCC[idx];
						for (int k = 0; k < curLayerVertices.Count; k++)
						{
							Vertex curVertex = (Vertex) curLayerVertices[k];
							GraphElementId curVertexId = curVertex.Id;
							myInternalGraph.setVertexWeight(curVertexId, calculateWeight(curVertexId, false, curLayerNumber));
						}
						sortVertices(curLayerVertices, crossingMinimalOrder);
					}

					prevCrossingAmount = curCrossingAmount;
					curCrossingAmount = myInternalGraph.calculateEdgeCrossings(currentConnectedComponent.Id);
				}

				int crossingMinimalOrderIntervalLength = 1;

				for (int k = 0; k < layersNumbers.Length; k++)
				{
					int curLayerNumber = layersNumbers[k];
					int idx = curLayerNumber;
					ArrayList curLayerVertices = (ArrayList) layeredColChildCC[idx];
					// The interval length becomes the largest next free position over this
					// component's layers, e.g. free position 1 and 4 vertices gives 5.
					crossingMinimalOrderIntervalLength = System.Math.Max(crossingMinimalOrderIntervalLength, (((int) crossingMinimalOrder[idx])) + curLayerVertices.Count);
				}

				// All layers, including those outside this component, are moved past the largest
				// used position so the next component starts after every position already taken.
				for (int k = myInternalGraph.MinLayerNo; k <= myInternalGraph.MaxLayerNo; k++)
				{
					crossingMinimalOrder[k] = crossingMinimalOrderIntervalLength;
				}
			}
		}


		/// <summary>
		/// Method responsible for calculating new weight value for vertex.
		/// </summary>
		/// <param name="vertexId">Current vertex.</param>
		/// <param name="direction">Search direction: true - searching dfs on predecessors, false - on successors.</param>
		/// <param name="layerNo">Current layer number.</param>
		/// <returns>Calculated vertex weight value.</returns>
		private double calculateWeight( GraphElementId vertexId, bool direction, int layerNo)
		{

			if (myLayerOrderingHeuristics == 1)
			{
				return getBarycentricWeight(vertexId, direction, layerNo);
			}
			else if (myLayerOrderingHeuristics == 2)
			{
				return getMiddleWeight(vertexId, direction, layerNo);
			}
			else
			{
				return getHybridWeight(vertexId, direction, layerNo);
			}
		}

		/// <summary>
		/// Method responsible for caclulating barycentric weight for current vertex.
		/// </summary>
		/// <param name="vertexId">Current vertex.</param>
		/// <param name="direction">Search direction: true - searching dfs on predecessors, false - on successors.</param>
		/// <param name="layerNo">Current layer number.</param>
		/// <returns>Barycetric weight value;</returns>
		private double getBarycentricWeight( GraphElementId vertexId, bool direction, int layerNo)
		{
			ArrayList inoutVertices;
			double barycentricWeight = 0;

			if (direction)
			{
				inoutVertices = myInternalGraph.getLayeredPredecessors(vertexId, layerNo);
			}
			else
			{
				inoutVertices = myInternalGraph.getLayeredSuccessors(vertexId, layerNo);
			}

			int inoutVerticesCount = inoutVertices.Count;
			if (inoutVerticesCount == 0)
			{
				// A vertex with no neighbour in the searched direction gets weight 1.0, so it
				// sorts by its existing order among weights at the same value.
				return 1.0;
			}

			for (int i = 0; i < inoutVerticesCount; i++)
			{
				barycentricWeight += myInternalGraph.getVertexRelativePosition(((Vertex) inoutVertices[i]).Id);
			}

			return (barycentricWeight / inoutVerticesCount);
		}

		/// <summary>
		/// Method responsible for caclulating middle weight for current vertex.
		/// </summary>
		/// <param name="vertexId">Current vertex.</param>
		/// <param name="direction">Search direction: true - searching dfs on predecessors, false - on successors.</param>
		/// <param name="layerNo">Current layer number.</param>
		/// <returns>Middle weight value;</returns>
		private double getMiddleWeight( GraphElementId vertexId, bool direction, int layerNo)
		{
			ArrayList inoutVertices;
			if (direction)
			{
				inoutVertices = myInternalGraph.getLayeredPredecessors(vertexId, layerNo);
			}
			else
			{
				inoutVertices = myInternalGraph.getLayeredSuccessors(vertexId, layerNo);
			}

			inoutVertices = myInternalGraph.sortVerticesAccordingToRelativePosition(inoutVertices);
			int inoutVerticesCount = inoutVertices.Count;
			if (inoutVerticesCount == 0)
			{
				// No neighbours give weight 0.0, unlike the barycentric weight of 1.0, so in the
				// hybrid the two heuristics disagree for such vertices.
				return 0.0;
			}
			// With an even count this takes the lower middle element; with an odd count above 1 it
			// averages the middle element and the one before it, e.g. 3 neighbours at positions 2,
			// 5, 9 give (5 + 2) / 2 = 3.5.
			if (inoutVerticesCount%2 == 0 || inoutVerticesCount == 1)
			{
				return myInternalGraph.getVertexRelativePosition((inoutVertices[(inoutVerticesCount - 1) / 2] as Vertex).Id);
			}
			return (myInternalGraph.getVertexRelativePosition((inoutVertices[(inoutVerticesCount - 1) / 2] as Vertex).Id) + myInternalGraph.getVertexRelativePosition((inoutVertices[(inoutVerticesCount - 1) / 2 - 1] as Vertex).Id)) / 2.0;
		}

		/// <summary>
		/// Method responsible for caclulating hybrid weight for current vertex.
		/// </summary>
		/// <param name="vertexId">Current vertex.</param>
		/// <param name="direction">Search direction: true - searching dfs on predecessors, false - on successors.</param>
		/// <param name="layerNo">Current layer number.</param>
		/// <returns>Hybrid weight value.</returns>
		private double getHybridWeight( GraphElementId vertexId, bool direction, int layerNo)
		{
			double barycentricWeight = getBarycentricWeight(vertexId, direction, layerNo);
			double middleWeight = getMiddleWeight(vertexId, direction, layerNo);
			// The proportion is applied linearly; 0.25 yields a quarter barycentric and three
			// quarters middle weight.
			return (double) (myHybrilLayerOrderingHeuristicsProportion * barycentricWeight + (1.0 - myHybrilLayerOrderingHeuristicsProportion) * middleWeight);
		}

		/// <summary>
		/// Method sorting current layer vertices according to their weights.
		/// </summary>
		/// <param name="sortingVertices">Vertices to be sorted.</param>
		/// <param name="freeLayerPositions">Free positions in layer.</param>
		private void sortVertices(ArrayList sortingVertices, SortedList freeLayerPositions)
		{
			if (sortingVertices.Count == 0)
			{
				return;
			}

			int layerNo = myInternalGraph.getVertexLayerNo(((Vertex) sortingVertices[0]).Id);
			ArrayList heuristicSortedLayerVertices = new ArrayList();
			GraphElementId tmpVertexId;
			int vertexRelativePosition = Int32.MaxValue;
			for (int i = 0; i < sortingVertices.Count; i++)
			{
				Vertex currentVertex = ((Vertex) sortingVertices[i]);
				GraphElementId vertexId = currentVertex.Id;

				vertexRelativePosition = Math.Min(vertexRelativePosition, myInternalGraph.getVertexRelativePosition(vertexId));

				// Now insertion of vertex in
				double vertexWeight = myInternalGraph.getVertexWeight(vertexId);
				int j;
				// Insertion sort by weight; a vertex is placed before the first strictly heavier
				// one, so equal weights keep their current order.
				for (j = 0; j < heuristicSortedLayerVertices.Count; j++)
				{
					tmpVertexId = (GraphElementId) heuristicSortedLayerVertices[j];
					double tmpVertexWeight = myInternalGraph.getVertexWeight(tmpVertexId);
					if (vertexWeight < tmpVertexWeight)
					{
						heuristicSortedLayerVertices.Insert(j, vertexId);
						break;
					}
				}

				if (j == heuristicSortedLayerVertices.Count)
				{
					heuristicSortedLayerVertices.Add(vertexId);
				}
			}

			// Sorted vertices get consecutive positions starting at the layer's free position,
			// e.g. free position 5 and three vertices give 5, 6, 7.
			int freeLayerPosition = (int) freeLayerPositions[layerNo];

			for (int i = 0; i < heuristicSortedLayerVertices.Count; i++)
			{
				tmpVertexId = (GraphElementId) heuristicSortedLayerVertices[i];
				myInternalGraph.setVertexRelativePosition(tmpVertexId, (i + freeLayerPosition));
			}
		}

		/// <summary>
		/// Method responsible for calcualting absolut X coordinate for vertex in layer.
		/// </summary>
		private void calculateAbsoluteVertexPositions()
		{
			ArrayList connectedComponentsSortedByCardinality = myInternalGraph.ConnectedComponentsSortedByCardinality;
			Point globalAreaBounds = myGlobalAreaBounds;
			for (int i = 0; i < connectedComponentsSortedByCardinality.Count; i++)
			{
				SGraphSubset curCC = (SGraphSubset) connectedComponentsSortedByCardinality[i];
				calculateAbsoluteVertexPositionsForCC(curCC, ref globalAreaBounds);
			}
		}

		/// <summary>
		/// Method responsible for calculating absolute vertex positions for connected component.
		/// </summary>
		/// <param name="cc">Connected component.</param>
		/// <param name="achivedBounds">Method-shared variable responsible for max gotten inner coordinates bounds.</param>
		private void calculateAbsoluteVertexPositionsForCC(SGraphSubset cc, ref Point achivedBounds)
		{
			SortedList layeredVertices = myInternalGraph.getLayeredVertexCollectionForCC(cc.Id);

			// The first and last keys of the sorted layer collection give the component's layer
			// range; an empty collection would throw here.
			int minLayerNo = (int) layeredVertices.GetKey(0);
			int maxLayerNo = (int) layeredVertices.GetKey(layeredVertices.Count - 1);

			double curCrossingAmount = -1;
			double prevCrossingAmount = -2;

			calculateFirstXDestributionForCC(cc.Id, achivedBounds.X);
			// Force sweeps repeat until the criterion value is unchanged; start values -1 and -2
			// force at least one pass.
			while (curCrossingAmount != prevCrossingAmount)
			{
				for (int i = minLayerNo; i <= maxLayerNo; i++)
				{
					ArrayList curLayerVertices = (ArrayList) layeredVertices[i];
					for (int j = 0; j < curLayerVertices.Count; j++)
					{
						GraphElementId curVertexId = ((Vertex) curLayerVertices[j]).Id;
						// The down sweep pulls each vertex toward its predecessors and the up
						// sweep toward its successors.
						double force = calculateForce(curVertexId, i, false);
						moveVertex(curLayerVertices, curVertexId, j, force, achivedBounds);
					}
				}

				for (int i = maxLayerNo; i >= minLayerNo; i--)
				{
					ArrayList curLayerVertices = (ArrayList) layeredVertices[i];
					for (int j = 0; j < curLayerVertices.Count; j++)
					{
						GraphElementId curVertexId = ((Vertex) curLayerVertices[j]).Id;
						double force = calculateForce(curVertexId, i, true);
						moveVertex(curLayerVertices, curVertexId, j, force, achivedBounds);
					}
				}

				prevCrossingAmount = curCrossingAmount;
				curCrossingAmount = calculateCriterionFunction();
			}

			calculateYDestributionForCC(cc.Id);

			for (int i = minLayerNo; i <= maxLayerNo; i++)
			{
				ArrayList vertices = (ArrayList) layeredVertices[i];
				if (vertices.Count != 0)
				{
					GraphElementId lastVertexId = ((Vertex) vertices[vertices.Count - 1]).Id;
					// The next component starts to the right of this one's widest layer, using one
					// and a half times the vertical distance as the gap.
					achivedBounds.X = System.Math.Max(achivedBounds.X, myInternalGraph.getVertexX(lastVertexId) + myInternalGraph.getVertexRDistance(lastVertexId) + (int)(myMinVerticalDistance*1.5));
				}
			}
		}

		/// <summary>
		/// Method responsible for caclculating fisrt X coordinate positions.
		/// </summary>
		/// <param name="ccId">Connected component.</param>
		/// <param name="achivedX">Method-shared variable responsible for max gotten inner coordinates bounds.</param>
		private void calculateFirstXDestributionForCC(GraphElementId ccId, int achivedX)
		{
			SortedList layeredVertices = myInternalGraph.getLayeredVertexCollectionForCC(ccId);

			int minLayerNo = (int) layeredVertices.GetKey(0);
			int maxLayerNo = (int) layeredVertices.GetKey(layeredVertices.Count - 1);

			// Initial placement uses a fixed gap of 63 between boxes, independent of the
			// configured horizontal distance.
			int minimalDistanceToPlaceBoxesInLayer = 63;

			for (int i = minLayerNo; i <= maxLayerNo; i++)
			{
				ArrayList curLayerVertices = (ArrayList) layeredVertices[i];
				curLayerVertices = myInternalGraph.sortVerticesAccordingToRelativePosition(curLayerVertices);
				// The sorted copy replaces the layer list so later sweeps walk vertices in
				// relative-position order, which moveVertex relies on when looking at neighbours.
				layeredVertices[i] = curLayerVertices;

				int xPossiblePosition = achivedX;

				for (int j = 0; j < curLayerVertices.Count; j++)
				{
					Vertex curVertex = (Vertex) curLayerVertices[j];
					GraphElementId curVertexId = curVertex.Id;
					xPossiblePosition += myInternalGraph.getVertexLDistance(curVertexId);
					// The box spans from x minus its left distance to x plus its right distance;
					// the correction shifts it into a printable column when printing.
					xPossiblePosition += getXPrintCorrection(xPossiblePosition - myInternalGraph.getVertexLDistance(curVertexId), xPossiblePosition + myInternalGraph.getVertexRDistance(curVertexId));
					myInternalGraph.setVertexX(curVertexId, xPossiblePosition);
					xPossiblePosition += minimalDistanceToPlaceBoxesInLayer + myInternalGraph.getVertexRDistance(curVertexId);
				}
			}
		}

		private void calculateYDestributionForCC(GraphElementId ccId)
		{
			SortedList layeredVertices = myInternalGraph.getLayeredVertexCollectionForCC(ccId);

			int minLayerNo = (int) layeredVertices.GetKey(0);
			int maxLayerNo = (int) layeredVertices.GetKey(layeredVertices.Count - 1);

			// Every component starts its layers at the same global Y; components are separated
			// only horizontally here.
			int y = myGlobalAreaBounds.Y;
			{
				for (int i = minLayerNo; i <= maxLayerNo; i++)
				{
					ArrayList curLayerVertices = (ArrayList) layeredVertices[i];
					int maxTDistance = Int32.MinValue;
					int maxBDistance = Int32.MinValue;
					for (int j = 0; j < curLayerVertices.Count; j++)
					{
						GraphElementId curVertexId = ((Vertex) curLayerVertices[j]).Id;
						int curTDistance = myInternalGraph.getVertexTDistance(curVertexId);
						if (curTDistance > maxTDistance)
						{
							maxTDistance = curTDistance;
						}

						int curBDistance = myInternalGraph.getVertexBDistance(curVertexId);
						if (curBDistance > maxBDistance)
						{
							maxBDistance = curBDistance;
						}
					}

					// Each layer's Y is set so its tallest box top is one vertical distance below
					// the previous layer's lowest bottom.
					y += maxTDistance + myMinVerticalDistance;
					y += getYPrintCorrection(y - maxTDistance, y + maxBDistance);
					for (int j = 0; j < curLayerVertices.Count; j++)
					{
						myInternalGraph.setVertexY(((Vertex) curLayerVertices[j]).Id, y);
					}
					y += maxBDistance;
				}
			}
		}

		/// <summary>
		/// Method responsible for moving vertex accrding to specified positioning.
		/// </summary>
		/// <param name="layerVertices">Vertices of current layer.</param>
		/// <param name="curVertexId">Vertex to be current.</param>
		/// <param name="curVertexPosition">Current vertex position.</param>
		/// <param name="force">Move force; &lt;0.0 - left, 0.0 - there, &gt;0.0 - right.</param>
		/// <param name="achivedBounds">Method-shared variable responsible for max gotten inner coordinates bounds.</param>
		private void moveVertex(ArrayList layerVertices, GraphElementId curVertexId, int curVertexPosition, double force, Point achivedBounds)
		{
			int minHorDistance = myMinHorizontalDistance;
			int tmpForce = (int) System.Math.Abs(force);
			int curVertexX = myInternalGraph.getVertexX(curVertexId);
			if (force < 0.0)
			{
				if (curVertexPosition > 0)
				{
					GraphElementId tmpBrotherId;
					int brothersDistance;
					tmpBrotherId = ((Vertex) layerVertices[curVertexPosition - 1]).Id;
					brothersDistance = calculateBrotherDistance(tmpBrotherId, curVertexId, minHorDistance);
					// If the left neighbour blocks the move, it is pushed left first by the
					// missing amount, then the gap is measured again, so a push can cascade along
					// the layer.
					if (brothersDistance < tmpForce)
					{
						moveVertex(layerVertices, tmpBrotherId, curVertexPosition - 1, brothersDistance - tmpForce, achivedBounds);
						brothersDistance = calculateBrotherDistance(tmpBrotherId, curVertexId, minHorDistance);
					}
					// The move is limited to the gap actually freed and never reversed.
					tmpForce = (int) System.Math.Max(System.Math.Min(tmpForce, brothersDistance), 0.0);
				}

				// A vertex never moves left of the component's left boundary plus its own left
				// distance.
				int possibleX = System.Math.Max(achivedBounds.X + myInternalGraph.getVertexLDistance(curVertexId), curVertexX - tmpForce);
				possibleX += getXPrintCorrection(possibleX - myInternalGraph.getVertexLDistance(curVertexId), possibleX + myInternalGraph.getVertexRDistance(curVertexId));

				myInternalGraph.setVertexX(curVertexId, possibleX);
				return;
			}
			else if (force > 0.0)
			{
				if (curVertexPosition < layerVertices.Count - 1)
				{
					GraphElementId tmpBrotherId;
					int brothersDistance;
					tmpBrotherId = ((Vertex) layerVertices[curVertexPosition + 1]).Id;
					brothersDistance = calculateBrotherDistance(curVertexId, tmpBrotherId, minHorDistance);
					if (brothersDistance < tmpForce)
					{
						moveVertex(layerVertices, tmpBrotherId, curVertexPosition + 1, tmpForce - brothersDistance, achivedBounds);
						brothersDistance = calculateBrotherDistance(curVertexId, tmpBrotherId, minHorDistance);
					}
					tmpForce = (int) System.Math.Max(System.Math.Min(tmpForce, brothersDistance), 0.0);
				}
				// The same left boundary is applied when moving right, so a vertex that already
				// starts left of it is pulled onto it.
				int possibleX = System.Math.Max(achivedBounds.X + myInternalGraph.getVertexLDistance(curVertexId), curVertexX + tmpForce);
				possibleX += getXPrintCorrection(possibleX - myInternalGraph.getVertexLDistance(curVertexId), possibleX + myInternalGraph.getVertexRDistance(curVertexId));
				myInternalGraph.setVertexX(curVertexId, possibleX);
			}
		}

		/// <summary>
		/// Method responsilbe for calculating possible gap between two specified vertices in layer.
		/// </summary>
		/// <param name="leftId">Left vertex.</param>
		/// <param name="rightId">Right vertex.</param>
		/// <param name="minDistance">Minimal distance in coordinates between vertices.</param>
		private int calculateBrotherDistance(GraphElementId leftId, GraphElementId rightId, int minDistance)
		{
			// The gap is the free space between the two boxes after the minimum distance, e.g.
			// right at 300 with left distance 40, left at 100 with right distance 60, minimum 20
			// gives 80; it can be negative.
			int brothersDistance = myInternalGraph.getVertexX(rightId);
			brothersDistance -= myInternalGraph.getVertexX(leftId);
			brothersDistance -= myInternalGraph.getVertexRDistance(leftId);
			brothersDistance -= myInternalGraph.getVertexLDistance(rightId);
			brothersDistance -= minDistance;
			return brothersDistance;
		}

		/// <summary>
		/// Method responsible for caclualting criterion function.
		/// It's value should be minimized in computing nalocations.
		/// </summary>
		private double calculateCriterionFunction()
		{
			double functionValue = 0.0;

			IEnumerator vertexIdsIter = myInternalGraph.VerticesIds.GetEnumerator();
			while (vertexIdsIter.MoveNext())
			{
				GraphElementId vertexId = (GraphElementId) vertexIdsIter.Current;
				IEnumerator incidentEdgesIter = myInternalGraph.getIncidentEdges(vertexId);
				int vertexXCoordinate = myInternalGraph.getVertexX(vertexId);
				int curFunctionValue = 0;

				while (incidentEdgesIter.MoveNext())
				{
					Edge curEdge = (Edge) incidentEdgesIter.Current;
					if (curEdge.startsWith(vertexId))
					{
						// Offsets of all incident edges are summed with sign before the absolute
						// value, so opposite pulls cancel.
						curFunctionValue += vertexXCoordinate - myInternalGraph.getVertexX(curEdge.getEnd().Id);
					}
					else
					{
						curFunctionValue += vertexXCoordinate - myInternalGraph.getVertexX(curEdge.getStart().Id);
					}
				}
				functionValue += System.Math.Abs(curFunctionValue);
			}

			return functionValue;
		}

		/// <summary>
		/// Method responsible for caclualting forces that wonting to move current vertex.
		/// </summary>
		/// <param name="vertexId">Current vertex id.</param>
		/// <param name="layerNo">Current layer number.</param>
		/// <param name="direction">Search direction: true - dfs on successors, false - on predecessors.</param>
		/// <returns>Move force.</returns>
		private double calculateForce(GraphElementId vertexId, int layerNo, bool direction)
		{
			Vertex curVertex = myInternalGraph.getVertex(vertexId);
			ArrayList inoutVertices = direction ? myInternalGraph.getLayeredSuccessors(vertexId, layerNo) : myInternalGraph.getLayeredPredecessors(vertexId, layerNo);

			int inoutVerticesCount = inoutVertices.Count;
			if (inoutVerticesCount == 0)
			{
				return 0.0;
			}

			int vertexXCoordinate = myInternalGraph.getVertexX(curVertex.Id);
			GraphElementId piStrokedVerticesCenteredId = ((Vertex) inoutVertices[0]).Id;
			GraphElementId piStrokedVerticesPrector = ((Vertex) inoutVertices[inoutVerticesCount - 1]).Id;

			// The target X is the midpoint of the first and last neighbour in the list, with
			// integer division.
			int wantedXCoordinate = (myInternalGraph.getVertexX(piStrokedVerticesCenteredId) + myInternalGraph.getVertexX(piStrokedVerticesPrector)) / 2;

			// The force sign gives the direction and its size the distance in coordinate units.
			return (wantedXCoordinate - vertexXCoordinate);
		}

		/// <summary>
		/// Method responsible for caclulating edge positions.
		/// </summary>
		private void calculateEdgePositions()
		{
			// Absolute coordinates and default edge bodies must exist before intersections with
			// boxes can be tested.
			myInternalGraph.setAbsoluteVertexCoordinates();
			myInternalGraph.calculateDefaultEdgeBodies();

			SortedList buzyVertSegments = new SortedList();

			IEnumerator edgesEnumerator = myInternalGraph.getEdges();

			SortedList edgeStartPosition = new SortedList();
			SortedList edgeLastPosition = new SortedList();
			int minVertOffset = myMinVerticalDistance / 8;
			int minHorizOffset = myMinHorizontalDistance / 8;
			while (edgesEnumerator.MoveNext())
			{
				Edge curEdge = (Edge) edgesEnumerator.Current;
				// Only edges spanning layers can run through boxes; edges inside one layer keep
				// their default body.
				if (myInternalGraph.getVertexLayerNo(curEdge.getStart().Id) != myInternalGraph.getVertexLayerNo(curEdge.getEnd().Id))
				{
					ArrayList[] intersectedVertices = myInternalGraph.getIntersectedVertices(curEdge);

					if (intersectedVertices[0].Count == 0 && intersectedVertices[1].Count == 0)
					{
						continue;
					}
					Vertex edgeStart;
					Vertex edgeEnd;
					ArrayList edgeStartIntersected;
					ArrayList edgeEndIntersected;

					// The routing below assumes edgeStart is in the lower-numbered layer, so the
					// vertices and their intersected lists are swapped together when the edge
					// points the other way.
					if (myInternalGraph.getVertexLayerNo(curEdge.getStart().Id) < myInternalGraph.getVertexLayerNo(curEdge.getEnd().Id))
					{
						edgeStart = (Vertex) curEdge.getStart();
						edgeEnd = (Vertex) curEdge.getEnd();
						edgeStartIntersected = intersectedVertices[0];
						edgeEndIntersected = intersectedVertices[1];
					}
					else
					{
						edgeStart = (Vertex) curEdge.getEnd();
						edgeEnd = (Vertex) curEdge.getStart();
						edgeStartIntersected = intersectedVertices[1];
						edgeEndIntersected = intersectedVertices[0];
					}

					bool leftGoingEdge = (myInternalGraph.getVertexX(edgeStart.Id) < myInternalGraph.getVertexX(edgeEnd.Id));

					// The first horizontal run must lie below the start box and below every box it
					// would cut near the start, with a gap of an eighth of the vertical distance.
					int edgeFirstVertical = myInternalGraph.getVertexY(edgeStart.Id) + myInternalGraph.getVertexBDistance(edgeStart.Id) + minVertOffset;
					int edgeLastVertical = myInternalGraph.getVertexY(edgeEnd.Id) - myInternalGraph.getVertexTDistance(edgeEnd.Id) - minVertOffset;

					int firstHorSegmentX = -1;
					int lastHorSegmentX = -1;

					for (int j = 0; j < edgeStartIntersected.Count; j++)
					{
						GraphElementId intersectedVertId = ((Vertex) edgeStartIntersected[j]).Id;
						int curVertFirstVertical = myInternalGraph.getVertexY(intersectedVertId) + myInternalGraph.getVertexBDistance(intersectedVertId) + minVertOffset;
						if (curVertFirstVertical > edgeFirstVertical)
						{
							edgeFirstVertical = curVertFirstVertical;
						}
					}

					for (int j = 0; j < edgeEndIntersected.Count; j++)
					{
						GraphElementId intersectedVertId = ((Vertex) edgeEndIntersected[j]).Id;
						int curVertendVertical = myInternalGraph.getVertexY(intersectedVertId) - myInternalGraph.getVertexTDistance(intersectedVertId) - minVertOffset;
						if (curVertendVertical < edgeLastVertical)
						{
							edgeLastVertical = curVertendVertical;
						}
					}


					// The vertical leg near the start goes past the outermost box in the direction
					// of travel; with no intersected boxes it leaves from the start box's own
					// side.
					if (edgeStartIntersected.Count != 0)
					{
						if (leftGoingEdge)
						{
							GraphElementId vertIntersectedId = ((Vertex) edgeStartIntersected[0]).Id;
							firstHorSegmentX = myInternalGraph.getVertexX(vertIntersectedId) - myInternalGraph.getVertexLDistance(vertIntersectedId) - minHorizOffset;
						}
						else
						{
							GraphElementId vertIntersectedId = ((Vertex) edgeStartIntersected[edgeStartIntersected.Count - 1]).Id;
							firstHorSegmentX = myInternalGraph.getVertexX(vertIntersectedId) + myInternalGraph.getVertexRDistance(vertIntersectedId) + minHorizOffset;
						}
					}
					else
					{
						if (leftGoingEdge)
						{
							firstHorSegmentX = myInternalGraph.getVertexX(edgeStart.Id) + myInternalGraph.getVertexRDistance(edgeStart.Id) + minHorizOffset;
						}
						else
						{
							firstHorSegmentX = myInternalGraph.getVertexX(edgeStart.Id) - myInternalGraph.getVertexLDistance(edgeStart.Id) - minHorizOffset;
						}
					}

					if (edgeEndIntersected.Count != 0)
					{
						if (leftGoingEdge)
						{
							GraphElementId vertIntersectedId = ((Vertex) edgeEndIntersected[edgeEndIntersected.Count - 1]).Id;
							lastHorSegmentX = myInternalGraph.getVertexX(vertIntersectedId) + myInternalGraph.getVertexRDistance(vertIntersectedId) + minHorizOffset;
						}
						else
						{
							GraphElementId vertIntersectedId = ((Vertex) edgeEndIntersected[0]).Id;
							lastHorSegmentX = myInternalGraph.getVertexX(vertIntersectedId) - myInternalGraph.getVertexLDistance(vertIntersectedId) - minHorizOffset;
						}
					}
					else
					{
						if (leftGoingEdge)
						{
							lastHorSegmentX = myInternalGraph.getVertexX(edgeEnd.Id) - myInternalGraph.getVertexLDistance(edgeEnd.Id) - minHorizOffset;
						}
						else
						{
							lastHorSegmentX = myInternalGraph.getVertexX(edgeEnd.Id) + myInternalGraph.getVertexRDistance(edgeEnd.Id) + minHorizOffset;
						}
					}

					LineSegment thirdSegment = new LineSegment(firstHorSegmentX, lastHorSegmentX);
					// The returned key is the Y chosen for the horizontal run; it is searched
					// between the lowest bottom edge of the boxes near the start and the highest
					// top edge of the boxes near the end, so the run passes between them.
					int insertedIdx = findFreeCoordinateForSegment(buzyVertSegments, new LineSegment(edgeFirstVertical, edgeLastVertical), thirdSegment);
					ArrayList curVertSegmentCollection = (ArrayList) buzyVertSegments[insertedIdx];
					if (curVertSegmentCollection == null)
					{
						curVertSegmentCollection = new ArrayList();
						buzyVertSegments[insertedIdx] = curVertSegmentCollection;
					}
					// Recording the span here makes later edges with overlapping X ranges choose a
					// different Y.
					curVertSegmentCollection.Add(thirdSegment);

					// Start and end points are swapped for right-going edges so the first point
					// always matches the start vertex side expected by bendEdge.
					if (leftGoingEdge)
					{
						edgeStartPosition[curEdge.Id] = new Point(firstHorSegmentX, insertedIdx);
						edgeLastPosition[curEdge.Id] = new Point(lastHorSegmentX, insertedIdx);
					}
					else
					{
						edgeStartPosition[curEdge.Id] = new Point(lastHorSegmentX, insertedIdx);
						edgeLastPosition[curEdge.Id] = new Point(firstHorSegmentX, insertedIdx);
					}
				}
			}

			IEnumerator bendedEdgesIds = edgeStartPosition.Keys.GetEnumerator();
			while (bendedEdgesIds.MoveNext())
			{
				GraphElementId tmpId = (GraphElementId) bendedEdgesIds.Current;
				Edge tmpEdge = myInternalGraph.getEdge(tmpId);
				myInternalGraph.bendEdge(tmpEdge, (Point) edgeStartPosition[tmpId], (Point) edgeLastPosition[tmpId], myInternalGraph.getVertexCCId(tmpEdge.getStart().Id));
			}
		}


		/// <summary>
		/// Method responsible for searching free coordinate that response specified search criterion and bounds.
		/// </summary>
		/// <param name="buzySegments">Buzy coordiantes.</param>
		/// <param name="searchBounds">Search bonds.</param>
		/// <param name="searchCriterion">Search crietrion.</param>
		private int findFreeCoordinateForSegment(SortedList buzySegments, LineSegment searchBounds, LineSegment searchCriterion)
		{
			int searchStart = (int) searchBounds.Min;
			int searchStop = (int) searchBounds.Max;

			int searchStep = 5;
			// Candidate coordinates are probed every 5 units from the bounds minimum; if none is
			// free the result stays at the minimum, so the segment is stacked onto an occupied
			// coordinate rather than refused.
			for (int i = searchStart; i <= searchStop; i += searchStep)
			{
				ArrayList curBuzySegment = (ArrayList) buzySegments[i];

				// No segment has been stored at this coordinate yet, so it is free.
				if (curBuzySegment == null)
				{
					searchStart = i;
					break;
				}

				int buzySegmentsSearchStop = curBuzySegment.Count;
				int j;
				for (j = 0; j < buzySegmentsSearchStop; j++)
				{
					LineSegment segment = (LineSegment) curBuzySegment[j];
					if (segment.intersects(searchCriterion))
					{
						break;
					}
				}

				// The inner loop ran to the end without a break, meaning nothing stored at this
				// coordinate overlaps the new horizontal span.
				if (j == buzySegmentsSearchStop)
				{
					searchStart = i;
					break;
				}
			}
			return searchStart;
		}

		/// <summary>
		/// Method responsible for reorganizeing connected components.
		/// </summary>
		private void reorganizeCCs()
		{
			SortedList ccsList = myInternalGraph.ConnectedComponents;
			if (ccsList == null || ccsList.Count == 0)
			{
				return;
			}

			SortedList connectivityRects = myInternalGraph.calculateCCsBounds();

			ArrayList orderedConnComponents;
			// Overlapping component rectangles are merged first so that components are moved as
			// non-overlapping blocks.
			orderedConnComponents = orderAndMergeRects(connectivityRects, ccsList);

			int verticalMinOffset = myMinVerticalDistance / 2;
			int horizMinOffset = myMinHorizontalDistance / 2;

			bool enumerationType = true;
			bool verticalEnumeration = false;
			bool horizEnumeration = enumerationType;
			Rectangle curRect = new Rectangle(myGlobalStartPosition.X, myGlobalStartPosition.Y, 1, 1);
			Point curPoint = new Point();
			curPoint.X = curRect.X;
			curPoint.Y = curRect.Y;
			Rectangle layoutRect = new Rectangle(curPoint.X, curPoint.Y, curRect.Width, curRect.Height);

			Point lastPoint = new Point(layoutRect.X + layoutRect.Width, layoutRect.Y);

			IEnumerator sortedCCsEnumerator = orderedConnComponents.GetEnumerator();
			while (sortedCCsEnumerator.MoveNext())
			{
				Object curKey = sortedCCsEnumerator.Current;
				curRect = (Rectangle) connectivityRects[curKey];

				// now cheking wether cc will fit to layout rectandle or there is a need to change enumeration type.

				if (((enumerationType == horizEnumeration) && ((layoutRect.Y + layoutRect.Height - lastPoint.Y) < curRect.Height)) || ((enumerationType == verticalEnumeration) && (layoutRect.X + layoutRect.Width - lastPoint.X < curRect.Width)))
				{
					// If the laid-out area is wider than tall, placement continues downward;
					// otherwise rightward, keeping the total area close to square.
					if (layoutRect.X + layoutRect.Width > layoutRect.Y + layoutRect.Height)
					{
						enumerationType = verticalEnumeration;
					}
					else
					{
						enumerationType = horizEnumeration;
					}

					if (enumerationType == verticalEnumeration)
					{
						lastPoint.X = curPoint.X;
						lastPoint.Y = layoutRect.Y + layoutRect.Height;
					}

					if (enumerationType == horizEnumeration)
					{
						lastPoint.X = layoutRect.X + layoutRect.Width;
						lastPoint.Y = curPoint.Y;
					}
				}

				// The whole component is translated so its rectangle's corner lands on the
				// placement point.
				Point movement = new Point(lastPoint.X - curRect.X, lastPoint.Y - curRect.Y);
				CoordinateManager.checkPosition(ref movement);

				((SGraphSubset) ccsList[curKey]).move(ref movement);

				curRect.X = lastPoint.X;
				curRect.Y = lastPoint.Y;

				Rectangle curRectWithOffset = new Rectangle(curRect.X, curRect.Y, curRect.Width + horizMinOffset, curRect.Height + verticalMinOffset);
				// The placed rectangle, enlarged by half the minimum distances, grows the layout
				// area used for the fit tests.
				BoxInfo.joinBoxes(layoutRect, curRectWithOffset, ref layoutRect);

				if (enumerationType == horizEnumeration)
				{
					lastPoint.Y += curRect.Height + verticalMinOffset;
				}

				if (enumerationType == verticalEnumeration)
				{
					lastPoint.X += curRect.Width + horizMinOffset;
				}
			}
		}

		private ArrayList orderAndMergeRects(SortedList rects, SortedList ccs)
		{
			ArrayList sortedList = new ArrayList();
			IEnumerator rectsEnumerator = rects.Keys.GetEnumerator();
			while (rectsEnumerator.MoveNext())
			{
				GraphElementId key = (GraphElementId) rectsEnumerator.Current;
				Rectangle curRect = (Rectangle) rects[key];
				int count = 0;
				for (; count < sortedList.Count; count++)
				{
					Rectangle tmpRect = (Rectangle) rects[sortedList[count]];
					// Rectangles are inserted before the first one lying fully to their right,
					// giving a rough left-to-right order.
					if (tmpRect.X > curRect.X + curRect.Width)
					{
						sortedList.Insert(count, key);
						break;
					}
				}

				if (count == sortedList.Count)
				{
					sortedList.Add(key);
				}
			}

			Rectangle alphaRect = Rectangle.Empty;
			GraphElementId alphaRectId = null;

			ArrayList removedRectIds = new ArrayList();
			IEnumerator sortedRectsEnumerator = sortedList.GetEnumerator();
			while (sortedRectsEnumerator.MoveNext())
			{
				GraphElementId key = (GraphElementId) sortedRectsEnumerator.Current;
				Rectangle curRect = (Rectangle) rects[key];

				if (alphaRect.IsEmpty)
				{
					alphaRect = curRect;
					alphaRectId = key;
				}
				else if (BoxInfo.boxesIntersect(curRect, alphaRect))
				{
					BoxInfo.joinBoxes(alphaRect, curRect, ref alphaRect);
					((SGraphSubset) ccs[alphaRectId]).merge((SGraphSubset) ccs[key]);
					rects[alphaRectId] = alphaRect;
					rects.Remove(key);
					ccs.Remove(key);
					removedRectIds.Add(key);
				}
				else
				{
					alphaRect = curRect;
					alphaRectId = key;
				}
			}


			IEnumerator removedCCsIterator = removedRectIds.GetEnumerator();
			while (removedCCsIterator.MoveNext())
			{
				sortedList.Remove(removedCCsIterator.Current);
			}

			// now find order of ccs according to its edge amount.
			ArrayList result = new ArrayList();
			Hashtable hashCCsEdgesAmount = new Hashtable();

			IEnumerator sortedListEnumerator = sortedList.GetEnumerator();
			while (sortedListEnumerator.MoveNext())
			{
				GraphElementId curCCId = (GraphElementId) sortedListEnumerator.Current;
				SGraphSubset tmpCC = (SGraphSubset) ccs[curCCId];
				int tmpCCAmount = tmpCC.EdgesAmount;
				hashCCsEdgesAmount[curCCId] = tmpCCAmount;
				int count = 0;
				for (; count < result.Count; count++)
				{
					GraphElementId tmpResultElementId = (GraphElementId) result[count];
					// Components are finally ordered by edge count, most edges first; equal counts
					// keep the left-to-right order.
					if (tmpCCAmount > ((int) hashCCsEdgesAmount[tmpResultElementId]))
					{
						result.Insert(count, curCCId);
						break;
					}
				}

				if (count == result.Count)
				{
					result.Add(curCCId);
				}
			}

			return result;
		}

		/// <summary>
		/// Method responsible for calculating correction of x to posit on printing bounds.
		/// </summary>
		/// <param name="x">X coordinate to correct.</param>
		/// <returns>Correction.</returns>
		private int getXPrintCorrection(int x)
		{
			if (!myIsForPrinting)
			{
				return 0;
			}

			// The page index is dropped, so only the offset inside the current page is tested; a
			// value below the field width lies in the left margin and is pushed right to the field
			// edge, e.g. page 800, field 50, x = 1620 gives 20 and a correction of 30.
			int normalizedX = x % myPrintPageSize.Width;

			if (normalizedX < myPrintFieldSize.Width)
			{
				return (myPrintFieldSize.Width - normalizedX);
			}
			else if (normalizedX > myPrintPageSize.Width - myPrintFieldSize.Width)
			{
				// A value in the right margin is pushed past the page end and the next page's left
				// margin, e.g. page 800, field 50, offset 780 gives 800 - 780 + 50 = 70.
				return myPrintPageSize.Width - normalizedX + myPrintFieldSize.Width;
			}
			return 0;
		}

		/// <summary>
		/// Method responsible for calculating correction of y to posit on printing bounds.
		/// </summary>
		/// <param name="y">Y coordinate to correct.</param>
		/// <returns>Correction.</returns>
		private int getYPrintCorrection(int y)
		{
			if (!myIsForPrinting)
			{
				return 0;
			}

			int normalizedY = y % myPrintPageSize.Height;

			if (normalizedY < myPrintFieldSize.Height)
			{
				return (myPrintFieldSize.Height - normalizedY);
			}
			else if (normalizedY > myPrintPageSize.Height - myPrintFieldSize.Height)
			{
				return myPrintPageSize.Height - normalizedY + myPrintFieldSize.Height;
			}
			return 0;
		}

		/// <summary>
		/// Method responsible for calculating correction of x to posit on printing bounds.
		/// </summary>
		/// <param name="x1">X one coordinate to correct.</param>
		/// <param name="x2">X two coordinate to correct.</param>
		/// <returns>Correction.</returns>
		private int getXPrintCorrection(int x1, int x2)
		{
			if (!myIsForPrinting)
			{
				return 0;
			}

			// A span wider than the printable width of one page cannot fit between the margins, so
			// only the left end is corrected and the box is allowed to cross a page edge.
			if ((System.Math.Abs(x2 - x1)) > myPrintPageSize.Width - 2 * myPrintFieldSize.Width)
			{
				return getXPrintCorrection(x1);
			}

			int normalizedXOne = x1 % myPrintPageSize.Width;
			int normalizedXTwo = x2 % myPrintPageSize.Width;

			int xOnePageNumber = x1 / myPrintPageSize.Width;
			int xTwoPageNumber = x2 / myPrintPageSize.Width;

			bool xOneIsAvailrable;
			bool xTwoIsAvailrable;

			xOneIsAvailrable = normalizedXIsAvailabe(normalizedXOne);
			xTwoIsAvailrable = normalizedXIsAvailabe(normalizedXTwo);

			if (xOneIsAvailrable)
			{
				if (xTwoIsAvailrable)
				{
					if (xOnePageNumber == xTwoPageNumber)
					{
						return 0;
					}
				}
			}

			// When the two ends fall on different pages, the left end moves to the start of the
			// next page's printable area; otherwise it moves to the current page's field edge,
			// which is negative when the left end is already inside the field.
			if (xOnePageNumber < xTwoPageNumber)
			{
				return (myPrintPageSize.Width + myPrintFieldSize.Width - normalizedXOne);
			}
			return myPrintFieldSize.Width - normalizedXOne;
		}

		/// <summary>
		/// Method responsible for calculating correction of y to posit on printing bounds.
		/// </summary>
		/// <param name="y1">Y one coordinate to correct.</param>
		/// <param name="y2">Y two coordinate to correct.</param>
		/// <returns>Correction.</returns>
		private int getYPrintCorrection(int y1, int y2)
		{
			if (!myIsForPrinting)
			{
				return 0;
			}

			// A span taller than the printable height of one page cannot fit between the margins,
			// so only the top is corrected and the layer may cross a page edge.
			if ((System.Math.Abs(y2 - y1)) > myPrintPageSize.Height - 2 * myPrintFieldSize.Height)
			{
				return getYPrintCorrection(y1);
			}

			int normalizedYOne = y1 % myPrintPageSize.Height;
			int normalizedYTwo = y2 % myPrintPageSize.Height;

			int yOnePageNumber = y1 / myPrintPageSize.Height;
			int yTwoPageNumber = y2 / myPrintPageSize.Height;

			bool yOneIsAvailrable;
			bool yTwoIsAvailrable;

			yOneIsAvailrable = normalizedYIsAvailabe(normalizedYOne);
			yTwoIsAvailrable = normalizedYIsAvailabe(normalizedYTwo);

			if (yOneIsAvailrable)
			{
				if (yTwoIsAvailrable)
				{
					if (yOnePageNumber == yTwoPageNumber)
					{
						return 0;
					}
				}
			}

			// When top and bottom fall on different pages, the top moves to the next page's
			// printable start; otherwise to the current page's field edge.
			if (yOnePageNumber < yTwoPageNumber)
			{
				return (myPrintPageSize.Height + myPrintFieldSize.Height - normalizedYOne);
			}
			return myPrintFieldSize.Height - normalizedYOne;
		}

		/// <summary>
		/// Method responsible for checking printabiltily of specified x.
		/// </summary>
		/// <param name="normalizedX"></param>
		/// <returns></returns>
		private bool normalizedXIsAvailabe(int normalizedX)
		{
			if (!myIsForPrinting)
			{
				return true;
			}

			// An offset is printable only within [field, page - field]; with page 800 and field 50
			// that is 50..750 inclusive.
			if (normalizedX < myPrintFieldSize.Width || normalizedX > myPrintPageSize.Width - myPrintFieldSize.Width)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Method responsible for checking printabiltily of specified y.
		/// </summary>
		/// <param name="normalizedY"></param>
		/// <returns></returns>
		private bool normalizedYIsAvailabe(int normalizedY)
		{
			if (!myIsForPrinting)
			{
				return true;
			}

			if (normalizedY < myPrintFieldSize.Height || normalizedY > myPrintPageSize.Height - myPrintFieldSize.Height)
			{
				return false;
			}
			return true;
		}

		public override string ToString()
		{
			return "SugiyamaAlgorithm: externalGraph:\n" + myIncomingGraph + "\ninternalGraph: \n" + myInternalGraph + "\n";
		}
	}

}
