/*
 * Lays out a graph orthogonally, in place. The graph is split into connected components, and each
 * component's vertices get a row and a column in its own Lattice. Edges are then routed with bends
 * on that grid, ClearHead optimizes it, and extra rows and columns are inserted for busy vertex
 * sides. Rows and columns are then sized to fit the vertices, all component lattices are packed
 * into one area, and absolute coordinates are written back to vertices and edge bodies. Per-vertex
 * and per-edge infos live in two hashtables keyed by element id, rebuilt on each doLayout.
 * myLatticesStarts passes packing results to the final positioning step.
 */
namespace com.tormera.modules.impl.nlayout.alg.orthogonal
{
	using System.Collections;
	using System.Drawing;
	using Sorter = com.tormera.modules.nlayout.geometry.Sorter;
	using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
	using ManagerFactory = com.tormera.modules.nlayout.LayoutAccess;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphElementFactory = com.tormera.modules.nlayout.graph.GraphElementFactory;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using VertexDescriptor = com.tormera.modules.nlayout.graph.VertexDescriptor;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using com.tormera.modules.nlayout.graph.edge;
	using Algorithm = com.tormera.modules.nlayout.algorithm.Algorithm;
	using ManagerRequest = com.tormera.modules.nlayout.algorithm.ManagerRequest;
	using ManagerResponse = com.tormera.modules.nlayout.algorithm.ManagerResponse;
	using PropertyManager = com.tormera.modules.nlayout.adjustment.PropertyManager;

	/// <seealso cref= Algorithm </seealso>
	public class OrthogonalAlgorithm : Algorithm
	{

	  /// <summary>
	  /// Strategy codes for the first placement of vertices. scanUserEditedValues maps "Smart" to
	  /// FLD_DUMMY, "Balanced" to FLD_BALANCED, and "Tree", null or any other text to FLD_TREE.
	  /// </summary>
	  public const sbyte FLD_DUMMY = 0, FLD_TREE = 1, FLD_BALANCED = 2;

	  /// <summary>
	  /// Stays FLD_TREE when no property manager is supplied, because scanUserEditedValues then
	  /// returns without touching it.
	  /// </summary>
	  private sbyte myFirstLatticeDestributionStrategy = FLD_TREE;

	  /// <summary>
	  /// Proportion handed to packBoxes when the component lattices are packed; doLayout overwrites
	  /// it from each request.
	  /// </summary>
	  private double myVisibleAreaProportion = 1.0f;

	  /// <summary>
	  /// Vertex id to OrthogonalVertexInfo, filled by whichever first-placement method runs; every
	  /// later phase reads vertex infos from here.
	  /// </summary>
	  private System.Collections.Hashtable myVerticesToAdditionalInfoMap = null;

	  /// <summary>
	  /// Edge id to OrthogonalEdgeInfo, filled in sketchEdgeBends for non-loop edges only, so a
	  /// lookup for a loop edge yields null.
	  /// </summary>
	  private System.Collections.Hashtable myEdgesToAdditionalInfoMap = null;

	  /// <summary>
	  /// Top-left start of each packed lattice, in the same index order as the component list;
	  /// written by packLattices and read by setAbsolutePositions.
	  /// </summary>
	  private Point[] myLatticesStarts = null;

	  /// <summary>
	  /// Write-only property that runs the whole layout. Each phase runs over every component
	  /// before the next begins. Edge infos need the vertex infos from the first placement, and
	  /// packing needs the final width and height of every lattice. Absolute positions need the
	  /// packed starts.
	  /// </summary>
	  private Graph Positions
	  {
		  set
		  {
			// Index j ties together the component subset, its vertex list, its lattice and later
			// its packed start.
			IList ccc = ManagerFactory.UtilManager.TopolotyManager.getConnectedComponents(value);
			int cccSize = ccc.Count;
			int[] unitSizes = new int[cccSize];
			ArrayList[] ccVector = new ArrayList[cccSize];
			Lattice[] ccLattice = new Lattice[cccSize];
			for (int j = 0; j < cccSize; j++)
			{
			  GraphSubset cc = (GraphSubset) ccc[j];
			  unitSizes[j] = cc.getSize(1);
			  // The lattice is sized from getSize(1), the same category that getCollection(1)
			  // enumerates as the component's vertices.
			  ccLattice[j] = new Lattice(unitSizes[j]);
			  ccVector[j] = getVerticesArrayfromCC(cc);
			  if (myFirstLatticeDestributionStrategy == FLD_DUMMY)
			  {
				calculateFirstLatticeDestributionForCC(value, ccVector[j], ccLattice[j]);
			  }
			  else if (myFirstLatticeDestributionStrategy == FLD_TREE)
			  {
				calculateFirstLatticeDestributionForCCTreely(value, ccVector[j], ccLattice[j]);
			  }
			  else if (myFirstLatticeDestributionStrategy == FLD_BALANCED)
			  {
				  calculateFirstLatticeDestributionForCCBalanced(value, ccVector[j], ccLattice[j]);
			  }
			}
			for (int j = 0; j < cccSize; j++)
			{
			  sketchEdgeBends((GraphSubset) ccc[j], value, ccVector[j]);
			}
			// A single ClearHead instance serves all components.
			ClearHead ch = new ClearHead(this);
			for (int j = 0; j < cccSize; j++)
			{
			  optimize(ch, value, ccVector[j], ccLattice[j]);
			}
			for (int j = 0; j < cccSize; j++)
			{
			  enlargeLatticeAccordingToDegrees(ccVector[j], ccLattice[j]);
			}
			for (int j = 0; j < cccSize; j++)
			{
			  setSizesToLatticeElements(ccVector[j], ccLattice[j]);
			}
			packLattices(ccLattice);
			for (int j = 0; j < cccSize; j++)
			{
			  setAbsolutePositions(value, (GraphSubset) ccc[j], ccVector[j], ccLattice[j], j);
			}
		  }
	  }

	  /// <summary>
	  /// A null manager leaves both the strategy and the static lattice distance as they were from
	  /// the previous call. Because Lattice.DISTANCE_BETWEEN_ELEMENTS is static, a value read here
	  /// persists for later layouts.
	  /// </summary>
	  private void scanUserEditedValues(PropertyManager propertyManager)
	  {
		if (propertyManager == null)
		{
			return;
		}
		string value = propertyManager.getValue(Keys.MAIN_STRATEGY.Name, Keys.MAIN_STRATEGY.DefaultValue);
		if (value == null)
		{
			myFirstLatticeDestributionStrategy = FLD_TREE;
		}
		else if (value.Equals("Tree"))
		{
			myFirstLatticeDestributionStrategy = FLD_TREE;
		}
		else if (value.Equals("Balanced"))
		{
			myFirstLatticeDestributionStrategy = FLD_BALANCED;
		}
		else if (value.Equals("Smart"))
		{
			myFirstLatticeDestributionStrategy = FLD_DUMMY;
		}
		else
		{
			myFirstLatticeDestributionStrategy = FLD_TREE;
		}
		// The default is passed as text, so an absent property parses back to the default
		// distance.
		string propertyValue = propertyManager.getValue(Keys.DISTANCE_BETWEEN_ELEMENTS.Name, "" + Keys.DISTANCE_BETWEEN_ELEMENTS.DefaultValue);
		try
		{
		  // A parsed distance is raised to at least PACK_GAP: "4" gives 10 and "25" stays 25. Text
		  // that fails to parse is ignored and keeps the current distance.
		  int result = int.Parse(propertyValue);
		  Lattice.DISTANCE_BETWEEN_ELEMENTS = System.Math.Max(PACK_GAP, result);
		}
		catch (System.FormatException)
		{
		}
	  }

	  /// <summary>
	  /// Yields the vertex infos produced by the most recent doLayout.
	  /// </summary>
	  public virtual System.Collections.IEnumerator VertexInfosIterator
	  {
		  get
		  {
			return myVerticesToAdditionalInfoMap.Values.GetEnumerator();
		  }
	  }

	  /// <summary>
	  /// Yields the edge infos of the most recent doLayout; loop edges have none.
	  /// </summary>
	  public virtual System.Collections.IEnumerator EdgeInfosIterator
	  {
		  get
		  {
			return myEdgesToAdditionalInfoMap.Values.GetEnumerator();
		  }
	  }

	  public virtual bool doLayout(ManagerRequest request, ManagerResponse response)
	  {
		// Returns false without touching the response when the request, the response or the graph
		// is missing.
		if (request == null || response == null || request.Graph == null)
		{
			return false;
		}
		// Fresh maps on every call keep infos from an earlier graph from leaking into this layout.
		myVerticesToAdditionalInfoMap = new System.Collections.Hashtable();
		myEdgesToAdditionalInfoMap = new System.Collections.Hashtable();
		scanUserEditedValues(request.PropertyManager);
		myVisibleAreaProportion = request.VisibleAreaProportion;
		Graph graph = request.Graph;

	   Positions = graph;
	   validateInnerEdges(graph);

		// The response receives the same graph object, now carrying the new positions and bodies.
		response.Graph = graph;
		return true;
	  }

	  /// <summary>
	  /// For every edge, clears constraint 64 and then scans its core segments. A first segment
	  /// that is neither vertical nor horizontal becomes left2vert. The next such segment after the
	  /// first becomes down2hor, and the scan stops there. Example: segments diagonal, vertical,
	  /// diagonal set both. Vertical, diagonal, diagonal set only down2hor, the second segment.
	  /// </summary>
	  private void validateInnerEdges(Graph roGraph)
	  {
		IEnumerator edgeIter = roGraph.edges().GetEnumerator();
		GraphElementFactory factory = ManagerFactory.LayoutFactoryManager.GraphElementFactory;
		while(edgeIter.MoveNext())
		{
		  Edge edge = (Edge) edgeIter.Current;
		  edge.getDescriptor().Constraints.setConstraint(64, false);
		  IEnumerator coreIter = edge.Body.coreSegments().GetEnumerator();
		  EdgeSegmentLine left2vert = null;
		  EdgeSegmentLine down2hor = null;
		  // Set after the first segment of any kind, so only the very first segment can become
		  // left2vert.
		  bool straight = false;
		  while(coreIter.MoveNext())
		  {
			EdgeSegmentLine segment = (EdgeSegmentLine) coreIter.Current;
			if (segment.Vertical || segment.Horizontal)
			{
			  straight = true;
			}
			else if (!straight)
			{
			  left2vert = segment;
			  straight = true;
			}
			else
			{
			  down2hor = segment;
			  break;
			}
		  }
		  if (left2vert != null)
		  {
			// A zero-size dummy vertex at the diagonal's start gets a temporary edge from the
			// edge's start. The default body of that edge is spliced in at index 0 in place of the
			// diagonal. The dummy and its temporary edge are then removed again with deleteStar.
			Vertex vert = factory.createVertex(null);
			vert.getDescriptor().setPosition(left2vert.InPoint);
			vert.getDescriptor().setSize(0, 0);
			roGraph.addDummyVertex(vert);
			Edge newEdge = factory.createEdge(null, edge.getStart(), vert, edge.getDescriptor().Constraints.Copy, null);
			newEdge.getDescriptor().Constraints.setConstraint(64, false);
			roGraph.addEdge(newEdge);
			newEdge.calculateDefaultBody();
			edge.Body.replenish(0, newEdge.Body);
			edge.Body.removeSegment(left2vert);
			edge.reduceBody();
			roGraph.deleteStar(vert.Id, null);
		  }
		  if (down2hor != null)
		  {
			// Mirror of the case above at the edge's end. The dummy sits at the diagonal's out
			// point, the temporary edge runs to the edge's end, and its body is appended by
			// replenish without an index.
			Vertex vert = factory.createVertex(null);
			vert.getDescriptor().setPosition(down2hor.OutPoint);
			vert.getDescriptor().setSize(0, 0);
			roGraph.addDummyVertex(vert);
			Edge newEdge = factory.createEdge(null, vert, edge.getEnd(), edge.getDescriptor().Constraints.Copy, null);
			newEdge.getDescriptor().Constraints.setConstraint(64, false);
			roGraph.addEdge(newEdge);
			newEdge.calculateDefaultBody();
			edge.Body.replenish(newEdge.Body);
			edge.Body.removeSegment(down2hor);
			edge.reduceBody();
			roGraph.deleteStar(vert.Id, null);
		  }

		}
	  }

	  /// <summary>
	  /// The four ClearHead steps run in this order. Lattice elements left empty by the earlier
	  /// steps are removed last, before degrees and sizes are applied.
	  /// </summary>
	  private void optimize(ClearHead optimizer, Graph parentGraph, ArrayList vertices, Lattice lattice)
	  {
		optimizer.optimize_1_1(parentGraph, vertices);
		optimizer.optimize_0_1_first(parentGraph, vertices, lattice);
		optimizer.optimize_0_1_second(vertices, lattice);
		optimizer.removeFreeLatticeElements(lattice);
	  }

	  private void packLattices(Lattice[] lattices)
	  {
		// Box sizes keep lattice order, so the returned starts line up with the component indices.
		Size[] sizes = new Size[lattices.Length];
		for (int j = 0; j < lattices.Length; j++)
		{
		  sizes[j] = new Size(lattices[j].Width, lattices[j].Height);
		}
		myLatticesStarts = ManagerFactory.UtilManager.GraphUtil.packBoxes(sizes, PACK_GAP, PACK_GAP, myVisibleAreaProportion);
	  }

	  private void setAbsolutePositions(Graph parentGraph, GraphSubset cc, ArrayList vertices, Lattice lattice, int latticeNo)
	  {
		// Element positions are offset by the packed start plus PACK_GAP: rows take the Y origin
		// and columns the X origin.
		lattice.setPositionsToElements(true, myLatticesStarts[latticeNo].Y + PACK_GAP);
		lattice.setPositionsToElements(false, myLatticesStarts[latticeNo].X + PACK_GAP);
		IList dummies = new ArrayList();
		for (int j = 0; j < vertices.Count; j++)
		{
		  Vertex vertex = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  bool dummy = info.Dummy;
		  if (dummy)
		  {
			dummies.Add(vertex);
		  }
		  // A vertex spanning several elements keeps Row.No and Colomn.No on its last element.
		  // Subtracting AddedRows or AddedColomns gives its first element, and its corner is
		  // placed there.
		  Lattice.Element row = lattice.getElement(info.Row.No - info.AddedRows, true);
		  Lattice.Element clm = lattice.getElement(info.Colomn.No - info.AddedColomns, false);
		  // Real vertices are shifted up and left by ABSOLUTE_VERTEX_OFFSET, while dummies sit
		  // exactly on the grid line. Example: offset 10 and column position 100 give X 90 for a
		  // real vertex and X 100 for a dummy.
		  vertex.getDescriptor().X = clm.Position - (dummy?0:ABSOLUTE_VERTEX_OFFSET);
		  vertex.getDescriptor().Y = row.Position - (dummy?0:ABSOLUTE_VERTEX_OFFSET);
		}
		// Edge bodies are built only after every vertex of the component has coordinates. Loop
		// edges are skipped because they have no edge info.
		IEnumerator it = cc.getCollection(2).GetEnumerator();
		while (it.MoveNext())
		{
		  Edge edge = (Edge) it.Current;
		  if (!edge.Loop)
		  {
			getEdgeInfo(edge).createBody(edge);
		  }
		}
		// For each dummy vertex, segment 0 of each incident vertical or horizontal edge has its
		// end at the dummy snapped to the dummy's X or Y. Other incident edges have their nearest
		// bend checked by verifyNearestBend.
		for (int j = 0; j < dummies.Count; j++)
		{
		  Vertex vertex = (Vertex) dummies[j];
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  IList middle = new ArrayList();
		  IList edges = parentGraph.getIncidentEdges(vertex.Id);
		  IList others = new ArrayList();
		  for (int k = 0; k < edges.Count; k++)
		  {
			Edge edge = (Edge) edges[k];
			OrthogonalEdgeInfo einfo = getEdgeInfo(edge);
			if (einfo.Vertical)
			{
			  EdgeSegmentLine seg = (EdgeSegmentLine) edge.Body.getSegmentWithNo(0);
			  if (edge.startsWith(vertex.Id))
			  {
				seg.InPoint = new Point(vertex.getDescriptor().X, seg.InPoint.Y);
			  }
			  else
			  {
				seg.OutPoint = new Point(vertex.getDescriptor().X, seg.OutPoint.Y);
			  }
			  Point pt = edge.startsWith(vertex.Id) ? seg.OutPoint : seg.InPoint;
			  middle.Add(pt);
			}
			else if (einfo.Horizontal)
			{
			  EdgeSegmentLine seg = (EdgeSegmentLine) edge.Body.getSegmentWithNo(0);
			  if (edge.startsWith(vertex.Id))
			  {
				seg.InPoint = new Point(seg.InPoint.X, vertex.getDescriptor().Y);
			  }
			  else
			  {
				seg.OutPoint = new Point(seg.OutPoint.X, vertex.getDescriptor().Y);
			  }
			  Point pt = edge.startsWith(vertex.Id) ? seg.OutPoint : seg.InPoint;
			  middle.Add(pt);
			}
			else
			{
			  others.Add(edge);
			}
		  }
		  for (int k = 0; k < middle.Count; k++)
		  {
			middle[k] = new Point(vertex.getDescriptor().X, vertex.getDescriptor().Y);
		  }
		  for (int k = 0; k < others.Count; k++)
		  {
			Edge edge = (Edge) others[k];
			OrthogonalEdgeInfo einfo = getEdgeInfo(edge);
			einfo.verifyNearestBend(info, vertex, edge);
		  }
		}
	  }
	  /// <summary>
	  /// Sizes each row and column to the largest share of any vertex lying on it. A vertex's
	  /// height is split evenly over its 1 + AddedRows rows: height 90 with AddedRows 2 puts 30 on
	  /// rows rowNo, rowNo-1 and rowNo-2. Widths are split over columns the same way.
	  /// </summary>
	  private void setSizesToLatticeElements(ArrayList vertices, Lattice lattice)
	  {
		// Indexed by element number, so every No reached below must lie within the lattice size.
		int[] maxSizesForColomns = new int[lattice.getSize(false)];
		int[] maxSizesForRows = new int[lattice.getSize(true)];
		Sorter sorter = ManagerFactory.UtilManager.Sorter;
		sorter.fill(maxSizesForColomns, 0);
		sorter.fill(maxSizesForRows, 0);
		for (int j = 0;j < vertices.Count; j++)
		{
		  Vertex vert = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vert);
		  int height = vert.getDescriptor().Height / (1 + info.AddedRows);
		  int width = vert.getDescriptor().Width / (1 + info.AddedColomns);
		  int rowNo = info.Row.No;
		  int clmNo = info.Colomn.No;
		  for (int k = 0; k <= info.AddedRows; k++)
		  {
			  Lattice.Element elem = lattice.getElement(rowNo - k, true);
			  maxSizesForRows[elem.No] = System.Math.Max(maxSizesForRows[elem.No], height);
			  elem.Size = maxSizesForRows[elem.No];
		  }
		  for (int k = 0; k <= info.AddedColomns; k++)
		  {
			  Lattice.Element elem = lattice.getElement(clmNo - k, false);
			  maxSizesForColomns[elem.No] = System.Math.Max(maxSizesForColomns[elem.No], width);
			  elem.Size = maxSizesForColomns[elem.No];
		  }
		  // Extra room on the vertex's last elements is max(distance, 10 percent of the share): a
		  // 30 share gives 3, so the lattice distance wins.
		  info.increaseLastElementSizes(System.Math.Max(Lattice.DISTANCE_BETWEEN_ELEMENTS, (int)(height * VERTEX_SIZE_OFFSET)), System.Math.Max(Lattice.DISTANCE_BETWEEN_ELEMENTS, (int)(width * VERTEX_SIZE_OFFSET)));
		}
	  }
	  /// <summary>
	  /// Vertex infos are grouped by their row element and by their column element. Before each
	  /// element, as many new elements are inserted as the largest getAddedElements among its
	  /// vertices. Example: two vertices on one row needing 1 and 3 insert 3 rows. The edges on
	  /// each vertex side are then spread over those elements.
	  /// </summary>
	  private void enlargeLatticeAccordingToDegrees(ArrayList vertices, Lattice lattice)
	  {
		System.Collections.Hashtable rowsinfo = new System.Collections.Hashtable();
		System.Collections.Hashtable clmsinfo = new System.Collections.Hashtable();
		for (int j = 0; j < vertices.Count; j++)
		{
		  Vertex vertex = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  enlargeLatticeAccordingToDegrees_putInMap(info.Row, rowsinfo, info);
		  enlargeLatticeAccordingToDegrees_putInMap(info.Colomn, clmsinfo, info);
		}
		enlargeLatticeAccordingToDegrees_fillLattice(rowsinfo.Keys.GetEnumerator(), rowsinfo, lattice);
		enlargeLatticeAccordingToDegrees_fillLattice(clmsinfo.Keys.GetEnumerator(), clmsinfo, lattice);
		for (int j = 0; j < vertices.Count; j++)
		{
		  Vertex vert = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vert);
		  destributeEdgeBendsRows(BoxInfo.LEFT_SIDE, vert, info, true, lattice);
		  destributeEdgeBendsRows(BoxInfo.RIGHT_SIDE, vert, info, true, lattice);
		  destributeEdgeBendsRows(BoxInfo.TOP_SIDE, vert, info, false, lattice);
		  destributeEdgeBendsRows(BoxInfo.BOTTOM_SIDE, vert, info, false, lattice);
		}
	  }

	  /// <summary>
	  /// Multimap helper: the list for a key is created on first use, and later values are
	  /// appended.
	  /// </summary>
	  private void enlargeLatticeAccordingToDegrees_putInMap(object key, System.Collections.Hashtable map, object objectToPut)
	  {
	 ArrayList objs = (ArrayList) map[key];
	 if (objs == null)
	 {
	   objs = new ArrayList();
	   map[key] = objs;
	 }
	 objs.Add(objectToPut);
	  }
	  /// <summary>
	  /// Walks every element key of the given map; the keys argument is replaced by a fresh
	  /// enumerator over info.Keys.
	  /// </summary>
	  private void enlargeLatticeAccordingToDegrees_fillLattice(IEnumerator keys, System.Collections.Hashtable info, Lattice lattice)
	  {
		keys = info.Keys.GetEnumerator();
		while (keys.MoveNext())
		{
		  // Keys are the Lattice.Element objects themselves, so grouping is by element identity.
		  Lattice.Element elem = (Lattice.Element) keys.Current;
		  ArrayList infos = (ArrayList) info[elem];
		  int maxSize = 0;
		  for (int j = 0; j < infos.Count; j++)
		  {
			  OrthogonalVertexInfo vinfo = (OrthogonalVertexInfo) infos[j];
			  maxSize = System.Math.Max(maxSize, vinfo.getAddedElements(elem.Role));
		  }
		  lattice.insertElementsBefore(elem, maxSize);
		}
	  }
	  /// <summary>
	  /// Returns the given list, or a new empty one in place of null.
	  /// </summary>
	  private ArrayList getNotNullArray(ArrayList array)
	  {
		if (array != null)
		{
		  return array;
		}
		return new ArrayList();
	  }

	  /// <summary>
	  /// Gives each edge on one vertex side its own lattice element. Edges whose far end lies on a
	  /// lower-numbered element go to edgesToBeLess, straight edges are kept apart, and the rest go
	  /// to edgesToBeMore. The final order is more, straight, less. The j-th edge gets element
	  /// myPosition - j: with three edges on a vertex at row 7, they take rows 7, 6 and 5.
	  /// </summary>
	  private void destributeEdgeBendsRows(sbyte incidentSide, Vertex vertex, OrthogonalVertexInfo vertexInfo, bool role, Lattice lattice)
	  {
		ArrayList edges = vertexInfo.getIncidences(incidentSide);
		if (edges == null || edges.Count == 0)
		{
		  return;
		}
		int myPosition = vertexInfo.getLatticeElement(role).No;
		ArrayList edgesToBeLess = new ArrayList();
		ArrayList edgesToBeMore = new ArrayList();
		ArrayList straights = new ArrayList();
		for (int j = 0; j < edges.Count; j++)
		{
		  Edge edge = (Edge) edges[j];
		  OrthogonalVertexInfo outherInfo = getVertexInfo(edge.getAnotherEndPoint(vertex.Id).Id);
		  Lattice.Element outherElement = outherInfo.getLatticeElement(role);
		  OrthogonalEdgeInfo edgeInfo = getEdgeInfo(edge);
		  if (edgeInfo.Straight)
		  {
			straights.Add(edge);
		  }
		  else
		  {
		  (outherElement.No < myPosition ? edgesToBeLess : edgesToBeMore).Add(edge);
		  }
		}
		// Each group is sorted by the edge's element in the opposite role: columns when rows are
		// being assigned, and the reverse.
		bool lessNxs = !role;
		int[] opt_positions = new int[edgesToBeLess.Count];
		for (int j = 0; j < edgesToBeLess.Count; j++)
		{
		  OrthogonalEdgeInfo edgeInfo = getEdgeInfo((Edge) edgesToBeLess[j]);
		  Lattice.Element position = edgeInfo.getLatticeElement(lessNxs);
		  opt_positions[j] = position.No;
		}
		Sorter sorter = ManagerFactory.UtilManager.Sorter;
	 // The sort direction flips between the left/top and the right/bottom sides, and also between
	 // the less and more groups.
	 edgesToBeLess = (incidentSide == BoxInfo.LEFT_SIDE || incidentSide == BoxInfo.TOP_SIDE) ? sorter.sort(edgesToBeLess, opt_positions, false) : sorter.sort(edgesToBeLess, opt_positions, true);
		int[] opt_positions2 = new int[edgesToBeMore.Count];
		for (int j = 0; j < edgesToBeMore.Count; j++)
		{
		  OrthogonalEdgeInfo edgeInfo = getEdgeInfo((Edge) edgesToBeMore[j]);
		  Lattice.Element position = edgeInfo.getLatticeElement(lessNxs);
		  opt_positions2[j] = position.No;
		}
		  edgesToBeMore = (incidentSide == BoxInfo.LEFT_SIDE || incidentSide == BoxInfo.TOP_SIDE) ? sorter.sort(edgesToBeMore, opt_positions2, true) : sorter.sort(edgesToBeMore, opt_positions2, false);
		edges = edgesToBeMore;
		edges.AddRange(straights);
	  edges.AddRange(edgesToBeLess);
		for (int j = 0; j < edges.Count; j++)
		{
		  OrthogonalEdgeInfo edgeInfo = getEdgeInfo((Edge) edges[j]);
			edgeInfo.setLatticeElement(lattice.getElement(myPosition - j, role), role);
		}
	  }
	  /// <summary>
	  /// Fixed when the type initializes, from the distance current at that moment; later changes
	  /// made by scanUserEditedValues do not alter it.
	  /// </summary>
	  private static readonly int ABSOLUTE_VERTEX_OFFSET = Lattice.DISTANCE_BETWEEN_ELEMENTS / 3;
	  /// <summary>
	  /// Gap between packed lattices, margin added to every absolute position, and lower bound for
	  /// a user-set element distance.
	  /// </summary>
	  private const int PACK_GAP = 10;
	  /// <summary>
	  /// Fraction of a vertex's share of its rows or columns reserved as extra room on its last
	  /// elements.
	  /// </summary>
	  private const double VERTEX_SIZE_OFFSET = 0.1;

	  /// <summary>
	  /// Creates an edge info for each non-loop edge, linking it to both endpoint infos, and
	  /// calculates its bend. Each vertex's incoming edges are then assigned left or right by
	  /// comparing the edge's column with the vertex's column. Outgoing edges are assigned top or
	  /// bottom by comparing rows, and ties go right or below. Every side ends with a list,
	  /// possibly empty.
	  /// </summary>
	  private void sketchEdgeBends(GraphSubset cc, Graph parentGraph, ArrayList vertices)
	  {
		IEnumerator it = cc.getCollection(2).GetEnumerator();
		while (it.MoveNext())
		{
		  Edge edge = (Edge) it.Current;
		  if (!edge.Loop)
		  {
			OrthogonalEdgeInfo once = new OrthogonalEdgeInfo();
			once.StartVertex = getVertexInfo(edge.getStart().Id);
			once.EndVertex = getVertexInfo(edge.getEnd().Id);
			once.calculateBend();
			myEdgesToAdditionalInfoMap[edge.Id] = once;
		  }
		}
		int loopsize = vertices.Count;
		for (int j = 0; j < loopsize; j++)
		{
		  Vertex vertex = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  int rowNo = info.Row.No;
		  int clmNo = info.Colomn.No;
		  ArrayList above = null, below = null, left = null, right = null;
		  IList incomings = parentGraph.getIncomingEdges(vertex.Id);
		  for (int k = 0; k < incomings.Count; k++)
		  {
			Edge edge = (Edge) incomings[k];
			if (!edge.Loop)
			{
			  OrthogonalEdgeInfo einfo = getEdgeInfo(edge);
			  if (einfo.Colomn.No < clmNo)
			  {
				left = addToArrayUtil(left, edge);
			  }
			  else
			  {
				right = addToArrayUtil(right, edge);
			  }
			}
		  }
		  IList outcomings = parentGraph.getOutgoingEdges(vertex.Id);
		  for (int k = 0; k < outcomings.Count; k++)
		  {
			Edge edge = (Edge) outcomings[k];
			if (!edge.Loop)
			{
			  OrthogonalEdgeInfo einfo = getEdgeInfo(edge);
			  if (einfo.Row.No < rowNo)
			  {
				above = addToArrayUtil(above, edge);
			  }
			  else
			  {
				below = addToArrayUtil(below, edge);
			  }
			}
		  }
		  info.setIncidences(getNotNullArray(left), BoxInfo.LEFT_SIDE);
		  info.setIncidences(getNotNullArray(right), BoxInfo.RIGHT_SIDE);
		  info.setIncidences(getNotNullArray(above), BoxInfo.TOP_SIDE);
		  info.setIncidences(getNotNullArray(below), BoxInfo.BOTTOM_SIDE);
		}
	  }

	  /// <summary>
	  /// The root is the first vertex with the highest degree, because the strict comparison keeps
	  /// the earliest one on ties. It is placed at row and column (number - 1) / 2: index 2 for
	  /// five vertices and index 1 for four. In notTraversed, true marks a vertex that is already
	  /// placed.
	  /// </summary>
	  private void calculateFirstLatticeDestributionForCCTreely(Graph parentGraph, ArrayList vertices, Lattice lattice)
	  {
	 int number = vertices.Count;
		bool[] optimalRows = new bool[number];
		bool[] optimalClms = new bool[number];
	 bool[] notTraversed = new bool[number];
		fillArray(optimalRows, true);
		fillArray(optimalClms, true);
	 fillArray(notTraversed, false);
	 Vertex root = null;
	 int rootDegree = int.MinValue;
	 int rootInitialIndex = -1;
	 for (int j = 0; j < number; j++)
	 {
	   Vertex vert = (Vertex) vertices[j];
	   GraphElementId id = vert.Id;
	   int degree = parentGraph.getVertexDegree(id);
	   if (rootDegree < degree)
	   {
		 rootDegree = degree;
		 root = vert;
		 rootInitialIndex = j;
	   }
	   // An info is created for every vertex before any placement, since destribute looks up
	   // neighbours' infos.
	   OrthogonalVertexInfo info = new OrthogonalVertexInfo();
	   info.Dummy = vertexIsDummy(vert.getDescriptor());
	   myVerticesToAdditionalInfoMap[id] = info;
	 }
	 OrthogonalVertexInfo rinfo = getVertexInfo(root);
	 int position = (number - 1) / 2;
	 rinfo.Row = lattice.getElement(position, true);
	 rinfo.Colomn = lattice.getElement(position, false);
	 optimalRows[position] = false;
	 optimalClms[position] = false;
	 notTraversed[rootInitialIndex] = true;
	 destribute(parentGraph, vertices, notTraversed, root, rinfo, optimalRows, optimalClms, lattice);
	  }
	  /// <summary>
	  /// A vertex counts as a dummy when both its width and its height are zero.
	  /// </summary>
	  private bool vertexIsDummy(VertexDescriptor descriptor)
	  {
		return descriptor.Width == 0 && descriptor.Height == 0 ;
	  }
	  /// <summary>
	  /// Sets every entry to the given value; a null array is ignored.
	  /// </summary>
	  private void fillArray(bool[] array, bool value)
	  {
		if (array == null)
		{
		  return;
		}
		for (int j = 0; j < array.Length; j++)
		{
		  array[j] = value;
		}
	  }
	  /// <summary>
	  /// First places every unplaced neighbour of curRoot on the free row and free column nearest
	  /// curRoot's, then recurses into those neighbours in turn. Siblings are therefore placed
	  /// before their own children. Neighbours are looked up by IndexOf in the component list, so
	  /// they must belong to it.
	  /// </summary>
	  private void destribute(Graph parentGraph, ArrayList vertices, bool[] vertexHasBeenTraversed, Vertex curRoot, OrthogonalVertexInfo curRootInfo, bool[] freeRows, bool[] freeColomns, Lattice lattice)
	  {
		IList incidentVertices = parentGraph.getIncidentVertices(curRoot.Id);
		int currentColomn = curRootInfo.Colomn.No;
		int currentRow = curRootInfo.Row.No;
		ArrayList newRoots = new ArrayList();
		for (int j = 0; j < incidentVertices.Count; j++)
		{
		  Vertex vertex = (Vertex) incidentVertices[j];
		  int loc = vertices.IndexOf(vertex);
		  if (!vertexHasBeenTraversed[loc])
		  {
			OrthogonalVertexInfo info = getVertexInfo(vertex);
			// Every vertex takes a distinct row and a distinct column, so an n-vertex group uses an
			// n×n lattice.
			int rowNo = getClosestFree(freeRows, currentRow);
			int columnNo = getClosestFree(freeColomns, currentColomn);
			info.Row = lattice.getElement(rowNo, true);
			info.Colomn = lattice.getElement(columnNo, false);
			freeRows[rowNo] = false;
			freeColomns[columnNo] = false;
			vertexHasBeenTraversed[loc] = true;
			newRoots.Add(vertex);
		  }
		}
		for (int j = 0; j < newRoots.Count; j++)
		{
		  Vertex vertex = (Vertex) newRoots[j];
		  destribute(parentGraph, vertices, vertexHasBeenTraversed, vertex, getVertexInfo(vertex), freeRows, freeColomns, lattice);
		}
	  }

	  /// <summary>
	  /// Rows are assigned in list order. A vertex's parents are the sources of its incoming edges
	  /// that appear earlier in the list, so their rows already exist, and it takes the free row
	  /// nearest their mean row. Columns are assigned in reverse order from children, meaning
	  /// outgoing targets later in the list. Vertices without parents aim at (number - 1) / 3, and
	  /// vertices without children at 2(number - 1) / 3: for 7 vertices, row 2 and column 4.
	  /// </summary>
	  private void calculateFirstLatticeDestributionForCCBalanced(Graph parentGraph, ArrayList vertices, Lattice lattice)
	  {
		int number = vertices.Count;
		bool[] optimalRows = new bool[number];
		bool[] optimalClms = new bool[number];
		fillArray(optimalRows, true);
		fillArray(optimalClms, true);
		ArrayList[] parentsOfVertices = new ArrayList[number];
		ArrayList[] childOfVertices = new ArrayList[number];
		for (int j = 0; j < vertices.Count; j++)
		{
		  Vertex vert = (Vertex) vertices[j];
		  GraphElementId id = vert.Id;
		  OrthogonalVertexInfo info = new OrthogonalVertexInfo();
		  info.Dummy = vertexIsDummy(vert.getDescriptor());
		  myVerticesToAdditionalInfoMap[id] = info;
		  IList incomings = parentGraph.getIncomingEdges(id);
		  IList outcomings = parentGraph.getOutgoingEdges(id);
		  for (int k = 0; k < incomings.Count; k++)
		  {
			Edge edge = (Edge) incomings[k];
			Vertex start = (Vertex) edge.getStart();
			int loc = vertices.IndexOf(start);
			if (loc < j)
			{
			  parentsOfVertices[j] = getNotNullArray(parentsOfVertices[j]);
			  parentsOfVertices[j].Add(start);
			}
		  }
		  for (int k = 0; k < outcomings.Count; k++)
		  {
			Edge edge = (Edge) outcomings[k];
			Vertex end = (Vertex) edge.getEnd();
			int loc = vertices.IndexOf(end);
			if (loc > j)
			{
			  childOfVertices[j] = getNotNullArray(childOfVertices[j]);
			  childOfVertices[j].Add(end);
			}
		  }
		}
		for (int j = 0; j < vertices.Count; j++)
		{
		  Vertex vertex = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  int row;
		  if (parentsOfVertices[j] != null && parentsOfVertices[j].Count != 0)
		  {
			row = getClosestFree(optimalRows, getMedianNo(parentsOfVertices[j], true));
		  }
		  else
		  {
			row = getClosestFree(optimalRows, (number - 1) / 3);
		  }
		  info.Row = lattice.getElement(row, true);
		  optimalRows[row] = false;
		}
		for (int j = vertices.Count - 1; j > -1; j--)
		{
		  Vertex vertex = (Vertex) vertices[j];
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  int clm;
		  if (childOfVertices[j] != null && childOfVertices[j].Count != 0)
		  {
			clm = getClosestFree(optimalClms, getMedianNo(childOfVertices[j], false));
		  }
		  else
		  {
			clm = getClosestFree(optimalClms, ((number - 1) * 2) / 3);
		  }
		  info.Colomn = lattice.getElement(clm, false);
		  optimalClms[clm] = false;
		}
	  }

	  /// <summary>
	  /// Returns the truncated mean of the element numbers, not the middle value: rows 2 and 5 give
	  /// 3. An empty list would divide by zero, which is why callers check Count first.
	  /// </summary>
	  private int getMedianNo(ArrayList medianned, bool role)
	  {
		int accum = 0;
		for (int j = 0; j < medianned.Count; j++)
		{
		  OrthogonalVertexInfo info = getVertexInfo((Vertex) medianned[j]);
		  accum += info.getLatticeElement(role).No;
		}
		return accum / medianned.Count;
	  }
	  /// <summary>
	  /// Rows follow the ordering from sorting by in-degree, and columns the ordering from sorting
	  /// by out-degree. Each ordering is spread around the lattice middle.
	  /// </summary>
	  private void calculateFirstLatticeDestributionForCC(Graph parentGraph, ArrayList vertices, Lattice lattice)
	  {
		int number = vertices.Count;
		bool[] optimalRows = new bool[number];
		bool[] optimalClms = new bool[number];
		fillArray(optimalRows, true);
		fillArray(optimalClms, true);
		int[] indegrees = new int[number];
		int[] outdegrees = new int[number];
		for (int j = 0; j < vertices.Count; j++)
		{
		  Vertex vert = (Vertex) vertices[j];
		  GraphElementId id = vert.Id;
		  indegrees[j] = parentGraph.getVertexInDegree(id);
		  outdegrees[j] = parentGraph.getVertexOutDegree(id);
		  OrthogonalVertexInfo info = new OrthogonalVertexInfo();
		  info.Dummy = vertexIsDummy(vert.getDescriptor());
		  myVerticesToAdditionalInfoMap[id] = info;
		}
		Sorter sorter = ManagerFactory.UtilManager.Sorter;
		destributeVerticesThroughOneLatticeDimension(optimalRows, sorter.sort(vertices, indegrees, false), true, lattice);
		destributeVerticesThroughOneLatticeDimension(optimalClms, sorter.sort(vertices, outdegrees, false), false, lattice);
	  }

	  /// <summary>
	  /// Walks the sorted list from its end, so the last vertex gets the middle. Earlier ones fan
	  /// outward: with 5 vertices, the indices taken are 2, 3, 1, 4 and 0.
	  /// </summary>
	  private void destributeVerticesThroughOneLatticeDimension(bool[] free, IList sortedVertices, bool role, Lattice lattice)
	  {
		int middle = sortedVertices.Count / 2;
		for (int j = sortedVertices.Count - 1; j > -1; j--)
		{
		  Vertex vertex = (Vertex) sortedVertices[j];
		  int loc = getClosestFree(free, middle);
		  OrthogonalVertexInfo info = getVertexInfo(vertex);
		  info.setLatticeElement(lattice.getElement(loc, role), role);
		  free[loc] = false;
		}

	  }

	  /// <summary>
	  /// Searches outward from guide, checking guide + j before guide - j at each distance, so ties
	  /// go to the higher index. A side that runs off the array stays disabled. Returns -1 when no
	  /// entry is free.
	  /// </summary>
	  private int getClosestFree(bool[] indexIsFree, int guide)
	  {
		int size = indexIsFree.Length;
		bool freeUpper = true;
		bool freeLower = true;

		for (int j = 0; j < size; j++)
		{

		  int upper = guide + j;
		  int lower = guide - j;
		  if (upper >= size)
		  {
			  freeUpper = false;
		  }
		  if (lower < 0)
		  {
			  freeLower = false;
		  }
		  if (freeUpper && indexIsFree[upper])
		  {
			  return upper;
		  }
		  if (freeLower && indexIsFree[lower])
		  {
			  return lower;
		  }
		}
		return -1;
	  }

	  /// <summary>
	  /// Null when the vertex has no info from the current layout.
	  /// </summary>
	  public virtual OrthogonalVertexInfo getVertexInfo(Vertex vertex)
	  {
		return (OrthogonalVertexInfo) myVerticesToAdditionalInfoMap[vertex.Id];
	  }

	  private OrthogonalVertexInfo getVertexInfo(GraphElementId vertexId)
	  {
		return (OrthogonalVertexInfo) myVerticesToAdditionalInfoMap[vertexId];
	  }
	  /// <summary>
	  /// Null for loop edges and for edges outside the current layout.
	  /// </summary>
	  public virtual OrthogonalEdgeInfo getEdgeInfo(Edge edge)
	  {
		return (OrthogonalEdgeInfo) myEdgesToAdditionalInfoMap[edge.Id];
	  }

	  // ------- SUPPORT METHODS
	  private ArrayList getVerticesArrayfromCC(GraphSubset cc)
	  {
		// The list order fixes the vertex indices used by the placement arrays, and by the earlier
		// and later tests in the Balanced strategy.
		ArrayList vector = new ArrayList();
		IEnumerator it = cc.getCollection(1).GetEnumerator();
		while (it.MoveNext())
		{
		  vector.Add(it.Current);
		}
		return vector;
	  }

	  /// <summary>
	  /// Creates the list on first use; callers must keep the returned list because a null argument
	  /// is replaced.
	  /// </summary>
	  private ArrayList addToArrayUtil(ArrayList array, object objectToAdd)
	  {
		if (array == null)
		{
		  array = new ArrayList();
		}
		array.Add(objectToAdd);
		return array;
	  }
	}

}
