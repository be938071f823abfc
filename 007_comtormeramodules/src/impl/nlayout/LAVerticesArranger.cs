using System;
using System.Drawing;
using System.Collections;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.uml;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.util;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.adjustment;

namespace com.tormera.modules.impl.nlayout
{
/// <summary>
/// Algorithm to handle loose vertices. We mean by loose vertices the vertices which are not connected with others. 
/// It separates the vertices from the graph, layouts them using the recursive algorithm and then writes
/// the coordinates back into the graph. They are placed near the guiding point supplied by the user.
/// If requested, the arranged vertices are shifted so that they do not overlap other vertices.
/// </summary>
/// <remarks>
/// INPUT:
/// <list type="bullet">
/// <item>list of ids to be rearranged</item>
/// <item>guiding point</item>
/// <item>internal graph</item>
/// <item>layout manager</item>
/// <item>flag telling whether overlapping has to be avoided</item>
/// </list>
/// OUTPUT:
/// InfoStore with the updated vertices and edges, or null if there was nothing to arrange.
/// </remarks>
public class LAVerticesArranger : LayoutActionCenter.Action
{
	#region Property access
	public override System.Object Result
	{
		get
		{
			myGraph = null;
			myLayoutManager = null;
			myVertexIdsToArrange = null;
			myGuidePoint = Point.Empty;
			myAvoidOverlappingFlag = false;
			return myResponse;
		}
		
	}
	#endregion


    private GraphImpl myGraph;
    private LayoutManagerImpl myLayoutManager;
    private ArrayList myVertexIdsToArrange;
    private System.Drawing.Point myGuidePoint;
    private bool myAvoidOverlappingFlag;
    private InfoStore myResponse;

    public override void init(System.Object[] initObjects)
    {
        this.myVertexIdsToArrange = (ArrayList) initObjects[0];
        this.myGuidePoint = (System.Drawing.Point) initObjects[1];
        this.myGraph = (GraphImpl) initObjects[2];
        this.myLayoutManager = (LayoutManagerImpl) initObjects[3];
        this.myAvoidOverlappingFlag = ((com.tormera.modules.nlayout.util.MutableBoolean) initObjects[4]).Value;
        myResponse = null;
    }

	/// <summary> Do algorithm</summary>
	public override void  doAction()
    {
        System.Text.StringBuilder buf = LoggingCenter.createBuffer(LoggingCenter.LayoutActionLogger, 0);
        LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "arrange vertices action", buf);
        LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, buf);
        LoggingCenter.appendToBuffer("[in] --> myVertexIdsToArrange = ", myVertexIdsToArrange, buf);
        LoggingCenter.appendToBuffer("[in] --> myGuidePoint = ", myGuidePoint, buf);
        LoggingCenter.appendToBuffer("[in] --> myAvoidOverlappingFlag = " + myAvoidOverlappingFlag, buf);
		if (myVertexIdsToArrange == null || myVertexIdsToArrange.Count == 0)
        {
			LoggingCenter.appendToBuffer("[out] <-- in-data is inane (no vert to arrange), exit with null respose", buf);
            return;
		}
		GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
		System.Collections.Hashtable idMap = new System.Collections.Hashtable();
		GraphSubset updatedElements = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createGraphSubset();
		try
        {
            Graph generatedGraph = graphUtil.separateGraphAdditive(myGraph, myVertexIdsToArrange, idMap, null);
            LoggingCenter.appendToBuffer(".. generatedGraph = ", generatedGraph, buf);
            if (generatedGraph.Empty)
            {
                return;
            }
            LayoutActionCenter.Action recursiveLayoutAction = LayoutActionCenter.RecursiveLayouter;
            PropertyManager propertyManager = myLayoutManager.PropertyManager;
            String oldRec = propertyManager.getValue("option.layout.recursive", false.ToString());
            propertyManager.setValue("option.layout.recursive", true.ToString());
            recursiveLayoutAction.init(new Object[] { generatedGraph, myLayoutManager, null, null, null });
            recursiveLayoutAction.doAction();
            propertyManager.setValue("option.layout.recursive", oldRec);
            LoggingCenter.appendToBuffer(".. layouted generatedGraph = ", generatedGraph, buf);
            // write the coordinates of the layouted copy back into the original graph
            for (System.Collections.IEnumerator keys = idMap.Keys.GetEnumerator(); keys.MoveNext(); )
            {
                GraphElementId mapKey = (GraphElementId) keys.Current;
                GraphElementId mapValue = (GraphElementId) (idMap[mapKey]);
                GraphElement newElement = generatedGraph.getElement(mapValue);
                GraphElement original = myGraph.getElement(mapKey);
                if (original is Edge)
                {
                    Edge edge = (Edge) original;
                    // keep original route points to avoid unnecesseary re-calc for shiftable points
                    IList routeTemplate = edge.Body.getTemplateTo(null);
                    original.scanCoordinates(newElement);
                    edge.Body.completeBody(routeTemplate);
                    edge.positionLabels();
                    updatedElements.addTo(original, 2);
                }
                else
                {
                    original.scanCoordinates(newElement);
                    updatedElements.addTo(original, 1);
                }
            }
            int moveX = myGuidePoint.X;
            int moveY = myGuidePoint.Y;
            /* calc cumulative bounds */
            ArrayList vertices = new ArrayList();
            vertices.AddRange(updatedElements.getCollection(1));
            Rectangle cumulativeBounds = graphUtil.calculateCumulativeBounds(vertices, Rectangle.Empty);
            LoggingCenter.appendToBuffer(".. cumulativeBounds = ", cumulativeBounds, buf);
            moveX -= cumulativeBounds.X;
            moveY -= cumulativeBounds.Y;
            /* correct shape to avoid overlapping */
            if (myAvoidOverlappingFlag)
            {
                cumulativeBounds.Location = new Point(myGuidePoint.X, myGuidePoint.Y);
                Vertex perent = myGraph.getVertex((GraphElementId)myVertexIdsToArrange[0]).getParent();
                Vertex dummyVertex = new VertexImpl(null);
                dummyVertex.getDescriptor().setPosition(cumulativeBounds.X, cumulativeBounds.Y);
                dummyVertex.getDescriptor().setSize(cumulativeBounds.Width, cumulativeBounds.Height);
                dummyVertex.setParent(perent);
                myGraph.addDummyVertex(dummyVertex);
                if (ShapeCorrector.correctVertexShape(myGraph, dummyVertex, true, vertices))
                {
                    moveX += (dummyVertex.getDescriptor().X - myGuidePoint.X);
                    moveY += (dummyVertex.getDescriptor().Y - myGuidePoint.Y);
                }
                myGraph.deleteStar(dummyVertex.Id, null);
            }
            LoggingCenter.appendToBuffer(".. moveX = " + moveX, buf);
            LoggingCenter.appendToBuffer(".. moveY = " + moveY, buf);
            /*  apply translation */
            graphUtil.applyParallelTranslation(updatedElements.getCollection(3), moveX, moveY);
            foreach (Vertex vertex in updatedElements.getCollection(1))
            {
                CascadeUpdater.update(vertex, null, updatedElements);
            }
            myResponse = new InfoStoreImpl();
            LMAssistant.scanGraphElementsToInfos(updatedElements.getCollection(1), updatedElements.getCollection(2), myResponse);
            LoggingCenter.appendToBuffer("[out] <-- myResponse = ", myResponse, buf);
        }
		finally
        {
            LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buf);
            LoggingCenter.LayoutActionLogger.log(0, LoggingCenter.clearBuffer(buf));
		}
	}
} //end
}
