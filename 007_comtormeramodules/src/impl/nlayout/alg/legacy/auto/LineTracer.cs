/*
 * Builds an edge's polyline from a stream of points. It drops repeats and the middle points of
 * straight horizontal or vertical runs, and registers each kept bend and segment with an optional
 * LinesManager. start resets the state, addPoint buffers the last two points, and finish flushes
 * them, so finish expects at least two distinct points to have been added.
 */
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	sealed class LineTracer
	{
		private LinesManager myLinesManager;

		private EdgeL myEdge;
		
		private Point lastPoint;
		
		private Point prelastPoint;
		
		public LineTracer()
		{
		}
		
		public void  start(LinesManager linesManager, EdgeL edge)
		{
			this.myLinesManager = linesManager;
			this.myEdge = edge;
			myEdge.resetPoints();
			lastPoint = null;
			prelastPoint = null;
		}
		
		public void  addPoint(Point p)
		{
			if (lastPoint == null)
			{
				lastPoint = p;
				return ;
			}
			else if (p.X == lastPoint.X && p.Y == lastPoint.Y)
			{
				return ;
			}
			
			if (prelastPoint == null)
			{
				prelastPoint = lastPoint;
				lastPoint = p;
				return ;
			}

			// Example, starting from an empty point list: (0,0), (0,5), (0,10), (4,10) drops
			// (0,5). At (4,10), (0,0) is committed with segment (0,0)-(0,10), and finish adds
			// (0,10) and (4,10).
			if ((prelastPoint.X == lastPoint.X && p.X == lastPoint.X) || (prelastPoint.Y == lastPoint.Y && p.Y == lastPoint.Y))
			{
				lastPoint = p;
				return ;
			}
			
			myEdge.addPoint(prelastPoint);
			if (myLinesManager != null)
			{
				// The point-count checks leave the edge's first point unregistered with the
				// manager.
				if (myEdge.PointCount > 1)
				{
					myLinesManager.add(prelastPoint);
				}
				Line line = new Line(prelastPoint.X, prelastPoint.Y, lastPoint.X, lastPoint.Y, myEdge);
                myLinesManager.add(line);
			}
			
			prelastPoint = lastPoint;
			lastPoint = p;
		}
		
		public void  finish()
		{
			myEdge.addPoint(prelastPoint);
			myEdge.addPoint(lastPoint);
			if (myLinesManager != null)
			{
				if (myEdge.PointCount > 2)
				{
					myLinesManager.add(prelastPoint);
				}
				Line line = new Line(prelastPoint.X, prelastPoint.Y, lastPoint.X, lastPoint.Y, myEdge);
				myLinesManager.add(line);
			}
		}
	}
}
