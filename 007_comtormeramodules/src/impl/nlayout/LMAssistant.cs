/*
 * Ties a layout session to one internal graph, a diagram type, a property manager and a debug
 * panel. Setting the diagram type also rebuilds the algorithm wrapper used for layouting.
 * fillGraphWithInfos turns an InfoStore into graph elements, creating all vertices before any
 * edges and validating edges only after all are created. The static scanGraphElementsToInfos
 * overloads go the other way, copying element infos back into an InfoStore.
 */
using System;
using System.Collections;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.uml;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.impl.nlayout.graph.edge;
using com.tormera.modules.impl.nlayout.graph.structure;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.impl.nlayout
{
/// <summary> Holds the internal graph, the diagram type, the property manager and the
/// layouting algorithm, and converts between graph elements and their infos.</summary>
public class LMAssistant
{
	#region Property access
	public virtual IdGenerator IdGenerator
	{
		set
		{
			// Sets the graph's generator and gives the graph descriptor the generator's WhiteId.
			myGraph.IdGenerator = value;
			myGraph.getDescriptor().Id = value.WhiteId;
		}
		
		
		get
		{
			return myGraph.IdGenerator;
		}
		
	}
	public virtual DiagramType DiagramType
	{
		set
		{
			// A null diagram type is ignored, so the previous type and wrapper stay in place.
			if (value != null)
			{
				
				myDiagramType = value;
				myLayoutingAlgorithm = new AlgorithmWrapper(myDiagramType);
			}
		}
		
		get
		{
			return myDiagramType;
		}
		
	}
	public virtual System.Collections.IList AlgorithmsNames
	{
		get
		{
			return LayoutAccess.LayoutFactoryManager.LayoutFactory.AlgorithmsKeeper.getAllAlgorithmHandlers(myDiagramType);
		}
		
	}
	internal virtual PropertyManager PropertyManager
	{
		get
		{
			return myPropertyManager;
		}
		
	}
	public virtual bool EdgeRepresentationIsLinear
	{
		set
		{
			// Writes the flag onto constraint 64 of every edge currently in the graph; edges added
			// later are not touched.
			if (myGraph != null)
			{
				System.Collections.IEnumerator edges = myGraph.edges().GetEnumerator();
				while (edges.MoveNext())
				{
					((Edge) edges.Current).getDescriptor().Constraints.setConstraint(64, value);
				}
			}
		}
		
		// Returns true when there is no graph, no element or no edge; otherwise it reads only the
		// first edge's constraint 64, which the setter keeps the same on all edges.
		get
		{
            if (myGraph == null || myGraph.Empty)
            {
                return true;
            }
            System.Collections.IEnumerator edges = myGraph.edges().GetEnumerator();
            if (!edges.MoveNext())
            {
                return true;
            }
            return ((Edge)edges.Current).getDescriptor().Constraints.getBoolConstraint(64);
		}
		
	}
	public virtual AlgorithmWrapper AlgorithmWrapper
	{
		get
		{
			return myLayoutingAlgorithm;
		}
		
	}
	public virtual System.Object TestPanel
	{
		get
		{
			return myDebugPanel.Viewer;
		}
		
	}
	public virtual Graph InternalGraph
	{
		get
		{
			return myGraph;
		}
		
	}
	#endregion
	protected internal GraphImpl myGraph;
	protected internal DiagramType myDiagramType;
	protected internal PropertyManager myPropertyManager;
	protected internal AlgorithmWrapper myLayoutingAlgorithm;
	protected internal Test myDebugPanel;
	
	/// <summary>
	/// The diagram type is set first, which also builds the algorithm wrapper. The debug panel
	/// comes from the service manager and is given the new graph, type and properties.
	/// </summary>
	public LMAssistant(DiagramType diagramType, PropertyManager propertyManager)
	{
		this.DiagramType = diagramType;
		myGraph = new GraphImpl(null);
		myPropertyManager = propertyManager;
		myDebugPanel = ((TestCreator)LayoutAccess.ServiceManager.getImplementation(typeof(TestCreator))).createTest();
		myDebugPanel.Graph = myGraph;
		myDebugPanel.DiagramType = myDiagramType;
		myDebugPanel.PropertyManager = myPropertyManager;
		// The edge attacher is set up once per process. compoundShape comes from the property,
		// compared case-insensitively with "True", and defaults to true.
		if (!EdgesUtil.EdgeAttacherInited)
		{
			bool compoundShape = true;
			if (myPropertyManager != null)
			{
				String value = myPropertyManager.getValue("option.layout.compoundshapes", (true).ToString());
				compoundShape = true.ToString().ToUpper().Equals(value.ToUpper());
			}
			EdgesUtil.initEdgeAttcher(compoundShape);
		}
	}
	
	/// <summary>
	/// Builds graph elements from the infos; a null store does nothing. When initial is true,
	/// vertices skip validation and edges are not validated. Otherwise a vertex is validated
	/// against overlap only when avoidOverlapping is set and its info lacks constraint 32.
	/// updatedElements may be null.
	/// </summary>
	protected internal virtual void  fillGraphWithInfos(InfoStore infoStore, bool avoidOverlapping, bool placeNullPositionedVertexWithoutOverlapping, GraphSubset updatedElements, bool initial)
	{
		if (infoStore == null)
		{
			return ;
		}
		System.Collections.ArrayList vertexInfos = infoStore.thereIsNoVertexInfo() ? CollectionUtil.EMPTY_LIST : new System.Collections.ArrayList();
		System.Collections.ArrayList edgeInfos = infoStore.thereIsNoEdgeInfo() ? CollectionUtil.EMPTY_LIST : new System.Collections.ArrayList();
		vertexInfos.AddRange(infoStore.vertexInfos());
		edgeInfos.AddRange(infoStore.edgeInfos());
		GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
		// Both lists are ordered before any element is created.
		graphUtil.orderVertices(vertexInfos, true);
		graphUtil.orderEdges(edgeInfos, true);
		com.tormera.modules.nlayout.VertexHelper vertexHelper = HelperService.VertexHelper;
		for (int i = 0; i < vertexInfos.Count; i++)
		{
			VertexInfo vertexInfo = (VertexInfo) vertexInfos[i];
			bool hasPosition = vertexInfo.Constraints.getBoolConstraint(32);
			bool validateVertex = avoidOverlapping && !hasPosition;
			com.tormera.modules.nlayout.graph.Vertex newVertex = initial?vertexHelper.createVertexFromInfo(myGraph, vertexInfo):vertexHelper.createVertexFromInfoAndValidtae(myGraph, vertexInfo, validateVertex, placeNullPositionedVertexWithoutOverlapping);
			// Only vertices that the helper reports as updated go into the subset, under kind 1.
			if (newVertex != null && vertexHelper.hasElementBeenUpdated() && updatedElements != null)
			{
				updatedElements.addTo(newVertex, 1);
			}
		}
		System.Collections.IList createdEdges = new System.Collections.ArrayList();
		com.tormera.modules.nlayout.EdgeHelper edgeHelper = HelperService.EdgeHelper;
		for (int edgeIndex = 0; edgeIndex < edgeInfos.Count; edgeIndex++)
		{
			EdgeInfo edgeInfo = (EdgeInfo) edgeInfos[edgeIndex];
			Edge newEdge = edgeHelper.createEdgeFromInfo(myGraph, edgeInfo);
			if (newEdge != null)
			{
				createdEdges.Add(newEdge);
				if (updatedElements != null)
				{
					updatedElements.addTo(newEdge, 2);
				}
				EdgesUtil.equalizeLabels(newEdge);
			}
		}
		// Edge validation waits until every edge exists, so it runs over the full set of newly
		// created edges.
		if (!initial)
		{
			for (int edgeIndex = 0; edgeIndex < createdEdges.Count; edgeIndex++)
			{
				edgeHelper.validateEdge((Edge) createdEdges[edgeIndex], null);
			}
		}
	}
	
	/// <summary>
	/// Copies the info of each vertex and edge into the store; the elements must return VertexInfo
	/// and EdgeInfo or the casts fail.
	/// </summary>
	internal static void  scanGraphElementsToInfos(System.Collections.ICollection vertices, System.Collections.ICollection edges, InfoStore infoStore)
	{
        foreach (com.tormera.modules.nlayout.graph.Vertex descriptor in vertices)
        {
            infoStore.addVertexInfo((VertexInfo) descriptor.getInfo());
        }
		foreach (Edge descriptor in edges)
		{
			infoStore.addEdgeInfo((EdgeInfo) descriptor.getInfo());
		}
	}
	
	internal static void  scanGraphElementsToInfos(System.Collections.IEnumerator vertices, System.Collections.IEnumerator edges, InfoStore infoStore)
	{
		while (vertices.MoveNext())
		{
			infoStore.addVertexInfo((VertexInfo) ((com.tormera.modules.nlayout.graph.Vertex) vertices.Current).getInfo());
		}
		while (edges.MoveNext())
		{
			infoStore.addEdgeInfo((EdgeInfo) ((Edge) edges.Current).getInfo());
		}
	}
	
	public override System.String ToString()
	{
		return myGraph.ToString();
	}
}
}
