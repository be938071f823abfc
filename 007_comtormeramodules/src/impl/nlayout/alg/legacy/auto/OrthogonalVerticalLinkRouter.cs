/*
 * Routes an edge as one straight segment when both injection points share X. Otherwise it runs
 * vertically to the edge's Y, across, and vertically into the destination, traced through a
 * LineTracer.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;


namespace com.tormera.modules.impl.nlayout.alg.legacy.auto 
{ 
	internal sealed class OrthogonalVerticalLinkRouter : LinkRouter
	{
		private EdgeL edge;
		private Point p1, p2, p3, p4;
		
		public LayoutingQueue LayoutingQueue
		{
			set
			{
			}
		}

		public VertexL[][] Levels
		{
			set
			{
			}
			
		}
		public int[] LevelsTop
		{
			set
			{
			}
			
		}
		public int[] LevelsBottom
		{
			set
			{
			}
			
		}
		
		private LineTracer myLineTracer = new LineTracer();
		
		public OrthogonalVerticalLinkRouter(Optioner optioner)
		{
		}
		
		public void  remove(EdgeL e)
		{
			throw new System.SystemException();
		}
		
		
		public void  route(EdgeL e)
		{
			edge = e;
			
			p1 = edge.SrcInjectionPoint;
			p2 = edge.DstInjectionPoint;
			
			if (p1.X == p2.X)
			{
				edge.resetPoints();
				edge.addPoint(p1);
				edge.addPoint(p2);
				return ;
			}
			
			int y = edge.Y;
			
			// p3 and p4 sit at the edge's Y, directly under or over each injection point.
			p3 = new Point(p1.X, y, edge);
			p4 = new Point(p2.X, y, edge);
			
			myLineTracer.start(null, edge);
			myLineTracer.addPoint(p1);
			myLineTracer.addPoint(p3);
			myLineTracer.addPoint(p4);
			myLineTracer.addPoint(p2);
			myLineTracer.finish();
		}
	} // end class OrthogonalVerticalLinkRouter
} // end namespace
