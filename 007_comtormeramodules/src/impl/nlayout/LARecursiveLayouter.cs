using System;
using System.Collections;
using System.Drawing;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.impl.nlayout.algorithm;
using com.tormera.modules.impl.nlayout.graph;

namespace com.tormera.modules.impl.nlayout
{
/// <summary>
/// Lays out the children of a vertex (the graph itself unless a root is given) with the layout
/// algorithm: the children and the edges between them are copied into a graph of their own, the
/// algorithm lays that copy out, and the new coordinates are written back. A moved child takes its
/// own content along. With the "option.layout.recursive" property set to true the content of each
/// child is laid out first, the same way.
/// </summary>
/// <remarks>
/// INPUT, in this order (trailing ones may be left out):
/// <list type="bullet">
/// <item>graph</item>
/// <item>layout manager (an LMAssistant)</item>
/// <item>print options</item>
/// <item>visible area proportion (double)</item>
/// <item>algorithm handler; null takes the best algorithm for the diagram type</item>
/// <item>root vertex whose children are laid out</item>
/// <item>ids of vertices to keep in place: the result is shifted so that the first of them stays
/// where it was</item>
/// <item>ids of generatrix vertices: only these are laid out</item>
/// </list>
/// OUTPUT:
/// InfoStore with every vertex and edge laid out.
/// </remarks>
public class LARecursiveLayouter : LayoutActionCenter.Action
{
	private const String RECURSIVE_OPTION = "option.layout.recursive";

	private static LARecursiveLayouter ourRecursiveLayouter;
	public static LARecursiveLayouter RecursiveLayouter
	{
		get
		{
			if (ourRecursiveLayouter == null)
			{
				ourRecursiveLayouter = new LARecursiveLayouter();
			}
			return ourRecursiveLayouter;
		}
	}

	private Graph myGraph;
	private LMAssistant myLayoutManager;
	private PrintOptions myPrintOptions;
	private double myVisibleAreaProportion;
	private String myAlgorithmHandler;
	private Vertex myRoot;
	private IList myIdsToSave;
	private IList myGeneratrixIds;
	private GraphSubset myUpdated;
	private InfoStore myResponse;

	public override System.Object Result
	{
		get
		{
			myGraph = null;
			myLayoutManager = null;
			myRoot = null;
			return myResponse;
		}
	}

	public override void init(System.Object[] initObjects)
	{
		myGraph = (Graph) initObjects[0];
		myLayoutManager = (LMAssistant) initObjects[1];
		myPrintOptions = (PrintOptions) argument(initObjects, 2);
		Object proportion = argument(initObjects, 3);
		myVisibleAreaProportion = proportion == null ? 1.0 : (double) proportion;
		myAlgorithmHandler = (String) argument(initObjects, 4);
		myRoot = (Vertex) argument(initObjects, 5);
		myIdsToSave = (IList) argument(initObjects, 6);
		myGeneratrixIds = (IList) argument(initObjects, 7);
		myResponse = null;
	}

	private static Object argument(Object[] initObjects, int index)
	{
		return initObjects.Length > index ? initObjects[index] : null;
	}

	public override void doAction()
	{
		myUpdated = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset();
		Vertex root = myRoot != null ? myRoot : myGraph;
		Point savedPosition = Point.Empty;
		Vertex saved = null;
		if (myIdsToSave != null && myIdsToSave.Count > 0)
		{
			saved = myGraph.getVertex((GraphElementId) myIdsToSave[0]);
			if (saved != null)
			{
				savedPosition = saved.getPositionTo(Point.Empty);
			}
		}
		ArrayList vertices = new ArrayList();
		if (myGeneratrixIds != null)
		{
			foreach (GraphElementId id in myGeneratrixIds)
			{
				Vertex vertex = myGraph.getVertex(id);
				if (vertex != null)
				{
					vertices.Add(vertex);
				}
			}
		}
		else
		{
			vertices.AddRange(myGraph.getChildren(root.Id));
		}
		layoutVertices(root, vertices, isRecursive());
		if (saved != null)
		{
			Point shift = saved.getPositionTo(Point.Empty);
			moveUpdated(savedPosition.X - shift.X, savedPosition.Y - shift.Y);
		}
		// An edge the copies left out (one from a vertex's content to outside it) whose end has
		// moved is routed anew.
		foreach (Edge edge in new ArrayList(myGraph.edges()))
		{
			if (!myUpdated.contains(edge.Id, GraphSubset.EDGE) && (myUpdated.contains(edge.getStart().Id, GraphSubset.VERTEX) || myUpdated.contains(edge.getEnd().Id, GraphSubset.VERTEX)))
			{
				edge.calculateDefaultBody();
				myUpdated.addTo(edge, GraphSubset.EDGE);
			}
		}
		myResponse = new InfoStoreImpl();
		LMAssistant.scanGraphElementsToInfos(myUpdated.getCollection(GraphSubset.VERTEX), myUpdated.getCollection(GraphSubset.EDGE), myResponse);
		myUpdated = null;
	}

	private bool isRecursive()
	{
		PropertyManager propertyManager = myLayoutManager.PropertyManager;
		return propertyManager != null && true.ToString().Equals(propertyManager.getValue(RECURSIVE_OPTION, false.ToString()));
	}

	private void layoutVertices(Vertex parent, IList vertices, bool recursive)
	{
		if (vertices.Count == 0)
		{
			return;
		}
		if (recursive)
		{
			foreach (Vertex vertex in vertices)
			{
				layoutVertices(vertex, new ArrayList(myGraph.getChildren(vertex.Id)), true);
			}
		}
		GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
		Hashtable idsMap = new Hashtable();
		Hashtable backIdsMap = new Hashtable();
		idsMap[parent.Id] = null;
		Graph separated = graphUtil.separateDirectSubgraph(myGraph, new ArrayList(vertices), idsMap, backIdsMap);

		ManagerRequestImpl request = new ManagerRequestImpl(separated, myPrintOptions, myLayoutManager.DiagramType);
		request.PropertyManager = myLayoutManager.PropertyManager;
		request.VisibleAreaProportion = myVisibleAreaProportion;
		ManagerResponseImpl response = new ManagerResponseImpl();
		if (!myLayoutManager.AlgorithmWrapper.doLayout(request, response, myAlgorithmHandler) || response.Graph == null)
		{
			return;
		}
		foreach (DictionaryEntry entry in backIdsMap)
		{
			GraphElement laidOut = response.Graph.getElement((GraphElementId) entry.Key);
			GraphElement original = myGraph.getElement((GraphElementId) entry.Value);
			if (laidOut == null || original == null)
			{
				continue;
			}
			if (original is Vertex)
			{
				Vertex vertex = (Vertex) original;
				Point oldPosition = vertex.getPositionTo(Point.Empty);
				vertex.scanCoordinates(laidOut);
				Point newPosition = vertex.getPositionTo(Point.Empty);
				moveContent(vertex, newPosition.X - oldPosition.X, newPosition.Y - oldPosition.Y);
				myUpdated.addTo(vertex, GraphSubset.VERTEX);
			}
			else
			{
				// The copy's body is routed anew without the boxes around its ends (decorations,
				// end boxes): they are put back around the new route, as the vertices arranger does.
				IList template = ((Edge) original).Body.getTemplateTo(null);
				original.scanCoordinates(laidOut);
				((Edge) original).Body.completeBody(template);
				myUpdated.addTo(original, GraphSubset.EDGE);
			}
		}
	}

	/// <summary>
	/// Moves everything inside the vertex, and the edges among it, by the vertex's own shift.
	/// </summary>
	private void moveContent(Vertex vertex, int shiftX, int shiftY)
	{
		if (shiftX == 0 && shiftY == 0)
		{
			return;
		}
		ArrayList content = new ArrayList();
		foreach (Vertex child in myGraph.getChildren(vertex.Id))
		{
			LayoutAccess.UtilManager.GraphUtil.pickUpSubtreeContent(myGraph, child.Id, content);
		}
		foreach (Vertex inner in content)
		{
			inner.applyParallelTranslation(shiftX, shiftY);
			myUpdated.addTo(inner, GraphSubset.VERTEX);
			foreach (Edge edge in myGraph.getIncidentEdges(inner.Id))
			{
				if (!myUpdated.contains(edge.Id, GraphSubset.EDGE) && content.Contains(edge.getAnotherEndPoint(inner.Id)))
				{
					edge.applyParallelTranslation(shiftX, shiftY);
					myUpdated.addTo(edge, GraphSubset.EDGE);
				}
			}
		}
	}

	private void moveUpdated(int shiftX, int shiftY)
	{
		if (shiftX == 0 && shiftY == 0)
		{
			return;
		}
		LayoutAccess.UtilManager.GraphUtil.applyParallelTranslation(myUpdated.getCollection(GraphSubset.UNKNOWN), shiftX, shiftY);
	}
}
}
