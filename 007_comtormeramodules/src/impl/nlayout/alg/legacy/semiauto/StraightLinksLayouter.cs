/*
 * Lays out edges as straight segments between injection points. Injections are assigned and
 * applied, done again in weak mode when removeCycles reports a change, and the routes are then
 * shortened by the Straightener. A dragged point on a self-loop is handed to an internal
 * OrthogonalLinksLayouter that shares the same optioner and lines manager.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{

	using Point = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point;
	
	/// <summary> Класс, размещающий ребра графа, строя их прямыми отрезками.
	/// 
	/// </summary>
	internal sealed class StraightLinksLayouter:LinksLayouter
	{
	    private Straightener myStraightener;
	    private OrthogonalLinksLayouter myOrthogonalLinksLayouter;
		
		public StraightLinksLayouter(Optioner optioner, com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager linesManager, bool transponate):base(optioner, linesManager, transponate)
		{
			myStraightener = new Straightener(myOptioner, myLinesManager);
			myOrthogonalLinksLayouter = new OrthogonalLinksLayouter(myOptioner, myLinesManager, transponate);
		}
		
		//:CSpecification [commonLayout, layoutEdges]
		public  override void  doLayout(VertexL[] vertices, EdgeL[] edges)
		{
			myVertices = vertices;
            myEdges = edges;
            removeCycles();
            myInjectionsAssigner.start(myVertices, myEdges);
            myInjectionsAssigner.setStrongMode();
            myInjectionsAssigner.assignInjections();
			
            makeInjections();
			// When removeCycles reports a change, injections are assigned and applied again in
			// weak mode.
			if (removeCycles())
			{
				myInjectionsAssigner.setWeakMode();
                myInjectionsAssigner.assignInjections();
				
                makeInjections();
			}
			removeCycles();
            addToLinesManager();
			// Straightening runs last, after lines are registered, because it measures crossings
			// through the lines manager.
			myStraightener.straighten(myEdges);
		}
		
		//:CSpecification [layoutEdgeWithSelectedPoint]
		public  override void  layoutEdgeWithSelectedPoint(EdgeL edge, VertexL[] vertices, EdgeL[] edges)
		{
			myVertices = vertices;
            myEdges = edges;
			
			if (edge.vertex1 == edge.vertex2)
			{
				myOrthogonalLinksLayouter.layoutEdgeWithSelectedPoint(edge, myVertices, myEdges);
				return ;
			}
			
			myInjectionsAssigner.start(myVertices, myEdges);
			Point p = (Point) edge.SelectedPoint;
			int points = edge.PointCount;
			int i = 0;
			for (; i < points; i++)
			{
				if (edge.getPointAt(i) == p)
					break;
			}
			if (i == points)
			{
				throw new System.SystemException("SSTLL001");
			}
			
			// Dragging the second point or the next-to-last point flags that end for reinjection;
			// with three points both flags are set.
			if (i == 1)
			{
				edge.srcChange = true;
			}

			if (i == points - 2)
			{
				edge.dstChange = true;
			}
			
			myInjectionsAssigner.setStrongMode();
			myInjectionsAssigner.assignInjections();
			
			makeInjections(edge);
			if (removeCycles())
			{
				myInjectionsAssigner.setWeakMode();
				myInjectionsAssigner.assignInjections();
				
				makeInjections(edge);
			}
		}
		
		//:CSpecification [changeInjections]
		protected internal override void  changeInjections(EdgeL e)
		{
			// Only the end points are replaced by injection points, so interior bends stay; an
			// empty edge becomes a single straight segment.
			int length = e.PointCount;
			Point p1;
			if (e.srcInject != EdgeL.NO)
			{
				p1 = e.SrcInjectionPoint;
			}
			else
			{
				p1 = e.getPointAt(0);
			}
			Point p2;
			if (e.dstInject != EdgeL.NO)
			{
				p2 = e.DstInjectionPoint;
			}
			else
			{
				p2 = e.getPointAt(length - 1);
			}
			if (length == 0)
			{
				e.addPoint(p1);
				e.addPoint(p2);
			}
			else
			{
				e.setPointAt(0, p1);
				e.setPointAt(length - 1, p2);
			}
		}
	}
}
