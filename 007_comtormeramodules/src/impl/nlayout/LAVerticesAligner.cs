/*
 * Aligns a set of graph vertices along one side or centre line. The side code given to init picks
 * one of three strategies: shared smallest coordinate, shared far edge, or shared average centre.
 * Each strategy reads all vertices once to compute the target coordinate, then reads them again to
 * move each one. Moves go through a recursive parallel translation and a cascade update, and every
 * vertex that actually moved is recorded in a graph subset. Callers call init, then doAction, then
 * read Result, which also releases the graph and id list.
 */
using System;
using System.Drawing;
using System.Collections;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.impl.nlayout.graph;		

namespace com.tormera.modules.impl.nlayout
{
/// <summary>
/// This algorithm aligns the vertices supplied to the algorithm to the
/// fixed side specified. Depending on the side, the left, right, top or bottom
/// boundaries of the vertices, or their centers, are brought to one coordinate.
/// </summary>
/// <remarks>
/// INPUT:
/// <list type="bullet">
/// <item>list of ids of the vertices to be aligned</item>
/// <item>side to which the alignment is carried out</item>
/// <item>graph which holds the vertices</item>
/// <item>optional graph subset collecting the updated elements</item>
/// </list>
/// OUTPUT:
/// the graph subset holding the updated elements.
/// </remarks>
public class LAVerticesAligner : LayoutActionCenter.Action
{
	/// <summary>
	/// Returns the subset of moved elements and clears the graph, ids and side, so a later doAction
	/// returns at once until init is called again.
	/// </summary>
	public override System.Object Result
	{
		get
		{
			myGraph = null;
			myVerticesIds = null;
			myAlignSide = BoxInfo.COMMON_WRONG;
			return myUpdatedElements;
		}
		
	}
    /// <summary>
    /// Ids of the vertices to align; null makes doAction a no-op.
    /// </summary>
    private System.Collections.IList myVerticesIds;
    private sbyte myAlignSide;
    private com.tormera.modules.nlayout.graph.Graph myGraph;
    /// <summary>
    /// Collects every vertex moved by this action; it is either supplied by the caller or created
    /// in init.
    /// </summary>
    private com.tormera.modules.nlayout.graph.GraphSubset myUpdatedElements;

    /// <summary>
    /// True for three specific side codes; the strategies then work on X and width instead of Y and
    /// height.
    /// </summary>
    private bool Horizontal
	{
		get
		{
			return (18 == myAlignSide) || (14 == myAlignSide) || (111 == myAlignSide);
		}
		
	}
	
	/// <summary> Default construtor</summary>
	public LAVerticesAligner()
	{
	}

	/// <summary>
	/// initObjects holds, in order, the id list, the side code as sbyte, the graph, and an optional
	/// graph subset; a missing or null fourth entry gets a fresh subset.
	/// </summary>
	public override void init(System.Object[] initObjects)
	{
		myVerticesIds = (System.Collections.IList) initObjects[0];
		myAlignSide = (sbyte) initObjects[1];
		myGraph = (com.tormera.modules.nlayout.graph.Graph) initObjects[2];
		myUpdatedElements = initObjects.Length < 4 ? null : (com.tormera.modules.nlayout.graph.GraphSubset) initObjects[3];
		if (myUpdatedElements == null)
		{
			myUpdatedElements = new GraphSubsetImpl();
		}
	}

	/// <summary>
	/// Chooses the strategy from the side code; codes with no case, or the corner cases, change
	/// nothing.
	/// </summary>
	public override void  doAction()
	{
		System.Text.StringBuilder buf = LoggingCenter.createBuffer(LoggingCenter.LayoutActionLogger, 0);
		LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, " Align action for side: " + BoxInfo.getSideName(myAlignSide), buf);
		// The finally block writes the closing log entry even when the method returns early on
		// null input.
		try
		{
			if (myVerticesIds == null || myGraph == null)
			{
				return ;
			}
			System.Drawing.Point position = System.Drawing.Point.Empty;
			System.Drawing.Size size = new System.Drawing.Size(0, 0);
			switch (myAlignSide)
			{
				
				case BoxInfo.VERTICAL_CENTER: 
				case BoxInfo.HORIZONTAL_CENTER: 
					alignCenter(ref position, ref size);
					break;
				
				case BoxInfo.TOP_SIDE: 
				case BoxInfo.LEFT_SIDE: 
					alignTop(ref position, ref size);
					break;
				
				case BoxInfo.RIGHT_SIDE: 
				case BoxInfo.BOTTOM_SIDE: 
					alignBottom(ref position, ref size);
					break;
				
				case BoxInfo.RIGHT_TOP_CORNER: 
					break;
				
				case BoxInfo.RIGHT_BOTTOM_CORNER: 
					break;
				
				case BoxInfo.LEFT_BOTTOM_CORNER: 
					break;
				
			}
		}
		finally
		{
			LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, buf);
			LoggingCenter.LayoutActionLogger.log(0, LoggingCenter.clearBuffer(buf));
		}
	}

	/// <summary>
	/// Aligns all vertices to the smallest start coordinate, which is kept in maxY despite its
	/// name. For example, Y values 10, 40 and 25 give 10, and every vertex then moves to Y 10.
	/// </summary>
	private void  alignTop(ref Point position, ref Size size)
	{
		System.Collections.IEnumerator elements = LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myVerticesIds, 1);
		int maxY = System.Int32.MaxValue;
		while (elements.MoveNext())
		{
			Vertex one = (Vertex) elements.Current;
			position = one.getPositionTo(position);
			size = one.getSizeTo(size);
			maxY = Horizontal ? System.Math.Min(maxY, position.X) : System.Math.Min(maxY, position.Y);
		}
		// The value is still Int32.MaxValue only when the enumeration was empty, so nothing is
		// moved.
		if (maxY == System.Int32.MaxValue)
		{
			return ;
		}
		// A fresh enumerator is needed because the first one is spent; the target is fixed from
		// all vertices before any vertex is moved.
		elements = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myVerticesIds, 1);
		while (elements.MoveNext())
		{
			Vertex one = (Vertex) elements.Current;
			position = one.getPositionTo(position);
			size = one.getSizeTo(size);
			if (Horizontal)
			{
				setVertexX(one, myGraph, maxY);
			}
			else
			{
				setVertexY(one, myGraph, maxY);
			}
		}
	}

	/// <summary>
	/// Aligns far edges to the largest end coordinate. For example, Y 10 with height 20 ends at 30,
	/// and Y 5 with height 50 ends at 55; the target is 55, so the vertices move to Y 35 and Y 5.
	/// </summary>
	private void  alignBottom(ref Point position, ref Size size)
	{
		System.Collections.IEnumerator elements = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myVerticesIds, 1);
		int maxY = System.Int32.MinValue;
		while (elements.MoveNext())
		{
			Vertex one = (Vertex) elements.Current;
			position = one.getPositionTo(position);
			size = one.getSizeTo(size);
			maxY = Horizontal ? System.Math.Max(maxY, position.X + size.Width) : System.Math.Max(maxY, position.Y + size.Height);
		}
		if (maxY == System.Int32.MinValue)
		{
			return ;
		}
		elements = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myVerticesIds, 1);
		while (elements.MoveNext())
		{
			Vertex one = (Vertex) elements.Current;
			position = one.getPositionTo(position);
			size = one.getSizeTo(size);
			if (Horizontal)
			{
				setVertexX(one, myGraph, maxY - size.Width);
			}
			else
			{
				setVertexY(one, myGraph, maxY - size.Height);
			}
		}
	}
	
	/// <summary>
	/// Aligns centres to the integer average of all centres. For example, centres at 20 and 31 sum
	/// to 51, which averages to 25, and a vertex of height 10 then gets Y 20. Halving a size also
	/// truncates.
	/// </summary>
	private void  alignCenter(ref Point position, ref Size size)
	{
		int totalSimulationY = 0;
		System.Collections.IEnumerator elements = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myVerticesIds, 1);
		int totalVertices = 0;
        while (elements.MoveNext())
        {
            Vertex one = (Vertex) elements.Current;
            position = one.getPositionTo(position);
            size = one.getSizeTo(size);
            totalSimulationY += Horizontal ? position.X + size.Width/2 : position.Y + size.Height/2;
            totalVertices++;
        }
		// An empty enumeration returns here, before the division by zero.
		if (totalVertices == 0)
		{
			return ;
		}
		int avgSimY = totalSimulationY / totalVertices;
		elements = com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.elements(myGraph, myVerticesIds, 1);
		while (elements.MoveNext())
		{
			Vertex one = (Vertex) elements.Current;
			position = one.getPositionTo(position);
			size = one.getSizeTo(size);
			if (Horizontal)
			{
				setVertexX(one, myGraph, avgSimY - size.Width/2);
			}
			else
			{
				setVertexY(one, myGraph, avgSimY - size.Height/2);
			}
		}
	}
	
	/// <summary>
	/// Moves the vertex only when its descriptor X differs from the target. The shift is the
	/// difference between the two, and it is followed by a cascade update. The vertex is then
	/// recorded in the updated subset under kind 1.
	/// </summary>
	private void  setVertexX(Vertex vertex, Graph parentGraph, int x)
	{
		if (vertex.getDescriptor().X != x)
		{
			System.Collections.IList v = new ArrayList();
			v.Add(vertex);
			com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.applyParallelTranslationRecursively(v.GetEnumerator(), x - vertex.getDescriptor().X, 0, myGraph, myUpdatedElements);
			CascadeUpdater.update(vertex, null, myUpdatedElements);
			myUpdatedElements.addTo(vertex, 1);
		}
	}

	/// <summary>
	/// The vertical counterpart of setVertexX, shifting by the difference in Y.
	/// </summary>
	private void  setVertexY(Vertex vertex, Graph parentGraph, int y)
	{
		if (vertex.getDescriptor().Y != y)
		{
			System.Collections.IList v = new ArrayList();
			v.Add(vertex);
			com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.applyParallelTranslationRecursively(v.GetEnumerator(), 0, y - vertex.getDescriptor().Y, myGraph, myUpdatedElements);
			CascadeUpdater.update(vertex, null, myUpdatedElements);
			myUpdatedElements.addTo(vertex, 1);
		}
	}
}
}
