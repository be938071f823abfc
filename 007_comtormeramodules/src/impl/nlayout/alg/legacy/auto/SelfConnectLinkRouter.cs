/*
 * Routes an edge as five points and four orthogonal segments built from its two injection points
 * and side codes. Each bend and segment is checked against the LinesManager first. A failure
 * blocked by a stored point or line throws RelayoutException; otherwise the path is traced into
 * the manager.
 */
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;



namespace com.tormera.modules.impl.nlayout.alg.legacy.auto 
{ 
	internal sealed class SelfConnectLinkRouter : LinkRouter
	{
		private Optioner myOptioner;
		private LinesManager myLinesManager;
		
		private EdgeL edge;
		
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
		private Line myLine = new Line(0, 0, 0, 0, null);
		
		public SelfConnectLinkRouter(Optioner optioner, LinesManager linesManager)
		{
			myOptioner = optioner;
			myLinesManager = linesManager;
		}
		
		public void  remove(EdgeL e)
		{
			e.removeFromLinesManager(myLinesManager);
		}
		
		
		public void  route(EdgeL e)
		{
			edge = e;
			
			// Codes 3 and 4 make the path leave the source vertically; codes 1 and 3 make an
			// offset negative.
			bool leftArc = (edge.srcInject == 3 || edge.srcInject == 4);
			int xdelta1 = (edge.srcInject == 3 || edge.srcInject == 1)?- myOptioner.nRectanglesSpace:myOptioner.nRectanglesSpace;
			int xdelta2 = (edge.dstInject == 3 || edge.dstInject == 1)?- myOptioner.nRectanglesSpace:myOptioner.nRectanglesSpace;
			
			Point p1 = edge.SrcInjectionPoint;
			Point p4 = edge.DstInjectionPoint;
			
			Point p2, p3, p34;
			
			if (leftArc)
			{
				// Example: p1=(100,50), p4=(80,70), both offsets -10 give x23=50, y23=20, so the
				// path runs (100,50),(100,20),(50,20),(50,70),(80,70).
				int x23 = (2 * p4.X - p1.X) + xdelta2;
				int y23 = (2 * p1.Y - p4.Y) + xdelta1;
				
				p3 = new Point(x23, y23, edge);
				p2 = new Point(p1.X, y23, edge);
				
				p34 = new Point(x23, p4.Y, edge);
			}
			else
			{
				int x23 = (2 * p1.X - p4.X) + xdelta1;
				int y23 = (2 * p4.Y - p1.Y) + xdelta2;
				
				p3 = new Point(x23, y23, edge);
				p34 = new Point(p4.X, y23, edge);
				p2 = new Point(x23, p1.Y, edge);
			}
			
			if (! myLinesManager.isCorrect(p3))
			{
				solveProblem(p3);
			}
			if (! myLinesManager.isCorrect(p2))
			{
				solveProblem(p2);
			}
			if (! myLinesManager.isCorrect(p34))
			{
				solveProblem(p34);
			}
			
			myLine.setPoints(p1.X, p1.Y, p2.X, p2.Y, edge);
			if (! myLinesManager.isCorrect(myLine))
			{
				solveProblem(myLine);
			}
			
			myLine.setPoints(p2.X, p2.Y, p3.X, p3.Y, edge);
			if (! myLinesManager.isCorrect(myLine))
			{
				solveProblem(myLine);
			}
			
			myLine.setPoints(p3.X, p3.Y, p34.X, p34.Y, edge);
			if (! myLinesManager.isCorrect(myLine))
			{
				solveProblem(myLine);
			}
			
			myLine.setPoints(p34.X, p34.Y, p4.X, p4.Y, edge);
			if (! myLinesManager.isCorrect(myLine))
			{
				solveProblem(myLine);
			}
			
			myLineTracer.start(myLinesManager, edge);
			myLineTracer.addPoint(p1);
			myLineTracer.addPoint(p2);
			myLineTracer.addPoint(p3);
			myLineTracer.addPoint(p34);
			myLineTracer.addPoint(p4);
			myLineTracer.finish();
		}
		
		/// <summary>
		/// Reads the manager's Reason after a failed check; only a point or line throws, with that
		/// element first, and any other reason lets routing go on.
		/// </summary>
		private void  solveProblem(Element problem)
		{
			Element reason = myLinesManager.Reason;
			if (reason is Point || reason is Line)
			{
				throw new RelayoutException(reason, problem);
			}
		}
	} // end class SelfConnectLinkRouter
} // end namespace
