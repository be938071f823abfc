/*
 * Converts the request's graph into legacy layout objects, runs an automatic layout and writes the
 * results back into the same graph. Each vertex's size and position go into a new LayoutNode, and
 * each edge becomes a LayoutLink between the matching nodes. Options come from the request's
 * property manager and print settings. After layout, node geometry is copied back and every edge
 * body is rebuilt from the routed points. Hashtables in both directions link graph elements to
 * legacy objects.
 */
using com.tormera.modules.nlayout.algorithm;
using System.Collections;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.util;
using System.Drawing;
using com.tormera.modules.nlayout.graph.edge;
using Point = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutPoint;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public class LegacyAlgorithm : 	com.tormera.modules.nlayout.algorithm.Algorithm
	{
		public virtual bool doLayout(com.tormera.modules.nlayout.algorithm.ManagerRequest request, com.tormera.modules.nlayout.algorithm.ManagerResponse response)
		{
			// A null request or response returns false without touching the graph.
			if (request == null || response == null)
				return false;
			com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutFactory layoutFactory = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutFactory.getInstance();
			// Constructing LayoutFactoryImpl registers it, so later calls find it through
			// getInstance.
			if (layoutFactory == null)
				layoutFactory = new LayoutFactoryImpl();
			Graph inGraph = request.Graph;
			IDictionary hashTableLegacyNode2Vertex = new Hashtable();
			System.Collections.ArrayList verticesArray = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(inGraph.VerticesAmount));
			IDictionary hashTableVertex2LegacyNode = new Hashtable();
			foreach (Vertex graphVertex in inGraph.vertices())
			{
				com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode legacyNode = layoutFactory.createNode();
				legacyNode.Height = graphVertex.getDescriptor().Height;
				legacyNode.Width = graphVertex.getDescriptor().Width;
				legacyNode.X = graphVertex.getDescriptor().X;
				legacyNode.Y = graphVertex.getDescriptor().Y;
				hashTableLegacyNode2Vertex[legacyNode] = graphVertex;
				hashTableVertex2LegacyNode[graphVertex] = legacyNode;
				verticesArray.Add(legacyNode);
			}
			IDictionary hashTableLegacyLink2Edge = new Hashtable();
			System.Collections.ArrayList edgesArray = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(inGraph.EdgesAmount));
			int linkLayoutMode = PublicOptions.getLinkLayoutMode(request.PropertyManager);
			foreach (Edge graphEdge in inGraph.edges())
			{
				ConstraintSet edgeConstraints = graphEdge.getDescriptor().Constraints;
				com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutLink legacyLink = layoutFactory.createLink();
				com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode legacyNode;
				// Endpoints are found through the vertex-to-node map built above, so links point
				// at the nodes the layouter will move.
				legacyNode = (com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode) hashTableVertex2LegacyNode[graphEdge.getStart()];
				legacyLink.FromNode = legacyNode;
				legacyNode = (com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode) hashTableVertex2LegacyNode[graphEdge.getEnd()];
				legacyLink.setVertical(edgeConstraints.getBoolConstraint(1));
				legacyLink.ToNode = legacyNode;
				hashTableLegacyLink2Edge[legacyLink] = graphEdge;
				edgesArray.Add(legacyLink);
			}
			// Type 1 selects the auto engine in Layouter. LinkLayoutMode is set before
			// LayoutQuality because the quality setter branches on the orthogonal flag that
			// LinkLayoutMode chooses.
			com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptions layoutOptions = layoutFactory.createOptions(1);
			layoutOptions.LinkLayoutMode = linkLayoutMode;
			layoutOptions.LayoutQuality = 3;
			layoutOptions.NodeJustification = PublicOptions.getJustification(request.PropertyManager);
			layoutOptions.VerticalDirection = PublicOptions.getInheritanceState(request.PropertyManager);
			com.tormera.modules.nlayout.events.PrintOptions printOptions = request.PrintOptions;
			if (printOptions != null)
			{
				// Each grid cell covers the page plus a field on both sides; a page 800 wide with
				// field 20 gives a cell 840 wide. Setting the start offset to 0, 0 replaces the
				// default start at the page margin.
				layoutOptions.setPrintGrid(printOptions.PageWidth + 2 * printOptions.FieldWidth, printOptions.PageHeight + 2 * printOptions.FieldHeight);
				layoutOptions.setStartOffset(0, 0);
			}
			com.tormera.modules.impl.nlayout.alg.legacy.service.layout.Layouter layouter = layoutFactory.createLayouter(layoutOptions);
			// The layouter moves the node and link objects in place, which is why the maps below
			// can read results straight from them.
			layouter.doLayout(verticesArray, edgesArray);
			for (System.Collections.IEnumerator iter = hashTableLegacyNode2Vertex.GetEnumerator(); iter.MoveNext(); )
			{
				System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry) iter.Current;
				com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode legacyNode = (com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode) entry.Key;
				Vertex graphVertex = (Vertex) entry.Value;
				// Every node is written back, in whatever order the Hashtable enumerates.
				graphVertex.getDescriptor().Width = legacyNode.Width;
				graphVertex.getDescriptor().Height = legacyNode.Height;
				graphVertex.getDescriptor().X = legacyNode.X;
				graphVertex.getDescriptor().Y = legacyNode.Y;
			}
			com.tormera.modules.nlayout.graph.GraphElementFactory graphFactory = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.GraphElementFactory;
			System.Collections.ArrayList positions;
			for (System.Collections.IEnumerator iter = hashTableLegacyLink2Edge.GetEnumerator(); iter.MoveNext(); )
			{
				System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry) iter.Current;
				com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutLink legacyEdge = (com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutLink) entry.Key;
				Edge graphEdge = (Edge) entry.Value;
				// Consecutive routed points become straight segments, so n points give n - 1
				// segments. Points (0,0), (0,50), (80,50) yield two segments. With zero or one
				// point the body is reset to an empty list.
				int POINTS_TO_COUNT = legacyEdge.PointCount;
				positions = new System.Collections.ArrayList();
				Point prevPoint = POINTS_TO_COUNT > 0?legacyEdge.getPoint(0):null;
				for (int fromI = 1; fromI < POINTS_TO_COUNT; fromI++)
				{
					EdgeSegmentLine lin = graphFactory.createEdgeSegmentLine();
					lin.OutPoint = new System.Drawing.Point(prevPoint.X, prevPoint.Y);
					Point currPoint = legacyEdge.getPoint(fromI);
					lin.InPoint = new System.Drawing.Point(currPoint.X, currPoint.Y);
					positions.Add(lin);
					prevPoint = currPoint;
				}
				graphEdge.Body.reset(positions);
			}
			// The response carries the same graph object, now modified in place.
			response.Graph = inGraph;
			return true;
		}
	}
}
