/*
 * Routes an edge between two vertices of one level as up to six points: sideways out of each
 * injection point, vertically to the edge's Y, and across. Each side leg's X is moved past the
 * legs of edges processed before it in the layouting queue. The finished path is written to the
 * edge through a LineTracer.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;


namespace com.tormera.modules.impl.nlayout.alg.legacy.auto 
{ 
	
	internal sealed class OrthogonalHorizontalLinkRouter : LinkRouter
	{
		private Optioner myOptioner;
		
		private LayoutingQueue myLayoutingQueue;
		
		/// <summary>
		/// Per-call state set by route and read by the helper methods.
		/// </summary>
		private EdgeL edge;
		private VertexL v1, v2;
		private int way, level;
		private Point p1, p2, p3, p4, p5, p6;
		
		public LayoutingQueue LayoutingQueue
		{
			set
			{
				myLayoutingQueue = value;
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
		
		public OrthogonalHorizontalLinkRouter(Optioner optioner)
		{
			myOptioner = optioner;
		}
		
		public void  remove(EdgeL e)
		{
			throw new System.SystemException();
		}
		
		
		public void  route(EdgeL e)
		{
			edge = e;
			way = edge.way;
			v1 = edge.vertex1;
			v2 = edge.vertex2;
			level = v1.level;
			
			p1 = edge.SrcInjectionPoint;
			p2 = edge.DstInjectionPoint;
			
			int y1 = p1.Y;
			int y2 = p2.Y;
			int y;
			
			if (way == 1)
				y = edge.Y;
			else
				y = edge.Y;
			
			// Both injection points already lie at the edge's Y: a straight two-point edge.
			if (y1 == y2 && y == y1)
			{
				edge.resetPoints();
				edge.addPoint(p1);
				edge.addPoint(p2);
				return ;
			}
			
			routeLine1_5();
			routeLine2_6();
			
			// Path: p1 to p5 sideways, down or up to y at p3, along y to p4, to p6, sideways into
			// p2.
			p3 = new Point(p5.X, y, edge);
			p4 = new Point(p6.X, y, edge);
			
			myLineTracer.start(null, edge);
			myLineTracer.addPoint(p1);
			myLineTracer.addPoint(p5);
			myLineTracer.addPoint(p3);
			myLineTracer.addPoint(p4);
			myLineTracer.addPoint(p6);
			myLineTracer.addPoint(p2);
			myLineTracer.finish();
		}
		
		
		
		private void  routeLine1_5()
		{
			// Start one vertex extent out from p1, to the right when p2 lies further right,
			// otherwise to the left.
			p5 = new Point(p1.X + (p1.X < p2.X?v1.rightExt:- v1.leftExt), p1.Y, edge);
			routeLineFromSide(p1, ref p5);
		}
		
		
		private void  routeLine2_6()
		{
			p6 = new Point(p2.X + (p2.X < p1.X?v2.rightExt:- v2.leftExt), p2.Y, edge);
			routeLineFromSide(p2, ref p6);
		}
		
		
		private void  routeLineFromSide(Point inj, ref Point p)
		{
			int newX = p.X;
			
			// Only processed same-level edges that are not self-loops, that share this injection X
			// at one end and have more than three points are considered; point 1 or the second to
			// last point is that edge's leg.
			IEnumerator en = myLayoutingQueue.allBeforeObjects(edge);
			if (en != null)
			{
				while (en.MoveNext())
				{
					Processible pr = (Processible) en.Current;
					if (pr.Processed && pr is EdgeL)
					{
						EdgeL e = (EdgeL) pr;
						if (e.vertex1.level == level && e.vertex2.level == level && e.vertex1 != e.vertex2)
						{
							bool atSource;
							if (e.SrcInjectionX == inj.X)
							{
								atSource = true;
							}
							else if (e.DstInjectionX == inj.X)
							{
								atSource = false;
							}
							else
							{
								continue ;
							}
							
							int pCount = e.PointCount;
							if (pCount > 3)
							{
								int eX = e.getPointAt(atSource?1:pCount - 2).X;
								// The leg moves nLinesSpace inside the other leg. Example:
								// inj.X=100, newX=60, other leg 62, nLinesSpace 5 give 67; with
								// nRectanglesSpace 10 it must stay at or below 90, else an
								// exception is thrown.
								if (newX < inj.X)
								{
									newX = System.Math.Max(newX, eX + myOptioner.nLinesSpace);
									if (newX > inj.X - myOptioner.nRectanglesSpace)
									{
										throw new System.SystemException();
									}
								}
								else
								{
									newX = System.Math.Min(newX, eX - myOptioner.nLinesSpace);
									if (newX < inj.X + myOptioner.nRectanglesSpace)
									{
										throw new System.SystemException();
									}
								}
							}
						}
					}
				}
			}
			
			p.X = newX;
		}
	} // end class OrthogonalHorizontalLinkRouter
} // end namespace
