using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	/// <summary>
	/// Routes one edge at a time through shared work fields, so one instance cannot route two edges
	/// at once. LayoutingQueue, Levels, LevelsTop and LevelsBottom must be set before route() is
	/// called.
	/// </summary>
	internal sealed class StraightHorizontalLinkRouter : LinkRouter
	{
		/*--- Service ---------------------------------------------------*/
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
				myLevels = value;
			}
		}
		public int[] LevelsTop
		{
			set
			{
				myLevelsTop = value;
			}
		}
		public int[] LevelsBottom
		{
			set
			{
				myLevelsBottom = value;
			}
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="optioner"></param>
		/// <param name="linesManager"></param>
		public StraightHorizontalLinkRouter(Optioner optioner, LinesManager linesManager)
		{
			myOptioner = optioner;
			myLinesManager = linesManager;
			myGeometer = new Geometer(myOptioner);
		}
		public void  remove(EdgeL e)
		{
			e.removeFromLinesManager(myLinesManager);
		}
		/// <summary>
		/// Main routing function
		/// </summary>
		public void  route(EdgeL e)
		{
			edge = e;
			p1 = edge.SrcInjectionPoint;
			p2 = edge.DstInjectionPoint;
			
			// check no obstacles trivial case
			myLine.setPoints(p1.X, p1.Y, p2.X, p2.Y, edge);
			// If the direct segment from p1 to p2 is accepted, the edge is traced as just those
			// two points and no detour is built.
			if (myLinesManager.isCorrect(myLine))
			{
				myLineTracer.start(myLinesManager, edge);
				myLineTracer.addPoint(p1);
				myLineTracer.addPoint(p2);
				myLineTracer.finish();
				return ;
			}
			
			// fill work variables
			fillWorkVariables();
			
			// A detour is the path p1, p5, p3, p4, p6, p2. p3 and p4 share one Y on the far side
			// of the row, away from the boxes. way 1 detours upward and way 2 downward.
			VertexL[] levelArray = myLevels[level];
			int y34;
			if (way == 1)
			{
				y34 = System.Math.Min(p1.Y, p2.Y);
			}
			else
			{
				y34 = System.Math.Max(p1.Y, p2.Y);
			}
			// Stays -1 when no non-dummy vertex between the ends reaches past the endpoints. In
			// that case x34 falls back to the midpoint of p1 and p2.
			int i34Start = - 1;
			// search max height stopping element
			for (int i = leftPos + 1; i < rightPos; i++)
			{
				VertexL vertex = levelArray[i];
				if (vertex.isDummy)
					continue ;
				if (way == 1)
				{
					// up ward case
					int bottom = vertex.Top - vertex.topExt - myOptioner.nRectanglesSpace;
					if (y34 > bottom)
					{
						y34 = bottom;
						i34Start = i;
					}
				}
				else
				{
					// downward case
					int top = vertex.Bottom + vertex.bottomExt + myOptioner.nRectanglesSpace;
					if (y34 < top)
					{
						y34 = top;
						i34Start = i;
					}
				}
			}
			
			int x34;
			if (i34Start >= 0)
			{
				VertexL v = levelArray[i34Start];
				// The detour is centred over the vertex that set y34, the one that reaches
				// furthest.
				x34 = (v.Left + v.Right) / 2;
			}
			else
			{
				x34 = (p1.X + p2.X) / 2;
			}
			
			// work points initialization
			p3 = new Point(x34, y34, edge);
			p4 = new Point(x34, y34, edge);
			p5 = new Point(p1.X, p1.Y, edge);
			p6 = new Point(p2.X, p2.Y, edge);
			
			// shift start <y> of <p3> and <p4> by existing edges if necessary
			shiftStartY();
			
			// all is done in one function
			routing();
			
			// trace successful routing
			trace();
		}
		/// <summary>
		/// Вспомогательная функция для route(), заполняет рабочие переменные.
		/// </summary>
		private void  fillWorkVariables()
		{
			way = edge.way;
			
			// remember vertices
			v1 = edge.vertex1;
			v2 = edge.vertex2;
			
			level = v1.level;
			
			// source edge direction
			srcDirection = p1.X < p2.X?4:3;
			// destination edge direction
			dstDirection = p1.X > p2.X?4:3;
			// to shift in vertical direction
			verticalDirection = way == 1?1:2;
			
			// There is no row above level 0, so int.MinValue makes the top check in routing()
			// never fire. bottomBound uses int.MaxValue the same way for the last row.
			topBound = (way == 1 && level > 0)?myLevelsBottom[level - 1] + myOptioner.nRectanglesSpace:int.MinValue;
			bottomBound = (way == 2 && level < myLevels.Length - 1)?myLevelsTop[level + 1] - myOptioner.nRectanglesSpace:int.MaxValue;
			
			// The bounds come from the vertex with the smaller absPos, whichever of v1 or v2 that
			// is, so they hold for edges drawn in either direction.
			leftBound = ((v1.absPos > v2.absPos)?v2:v1).Right + myOptioner.nRectanglesSpace;
			rightBound = ((v1.absPos > v2.absPos)?v1:v2).Left - myOptioner.nRectanglesSpace;
			leftPos = (v1.absPos > v2.absPos)?v2.absPos:v1.absPos;
			rightPos = (v1.absPos > v2.absPos)?v1.absPos:v2.absPos;
			
			mediumSpace = IconSpacing.calculateMediumIconsSpace(edge);
		}
		/// <summary>
		/// routing() устанавливает точки p3 и p4, попутно раздвигая их по оси X.
		/// Может возбуждать RelayoutException или ExpandHorizontalPipeException.
		/// </summary>
		private void  routing()
		{
			// p3 and p4 are spread mediumSpace apart around their shared centre, with p3 on the p1
			// side. Example: x34 200 and mediumSpace 40 give 180 and 220 when p1 is left of p2.
			int x34 = (p3.X + p4.X) / 2;
			int diap3_4 = x34 - mediumSpace / 2;
			int diap4_3 = x34 + mediumSpace / 2;
			p3xStart = (p1.X < p2.X)?diap3_4:diap4_3;
			p4xStart = (p1.X < p2.X)?diap4_3:diap3_4;
			p3.X = p3xStart;
			p4.X = p4xStart;
			bool firstCicle = true;
			// Each pass checks the parts in a fixed order: the p3-p4 segment or the merged point,
			// then p3, p4, p5-p3 and p6-p4. It fixes the first failure and starts again, and ends
			// only when every part passes.
			while (true)
			{
				// check underlying level bounds
				if (p3.Y < topBound)
				{
					// The exception carries how far p3 runs past the gap between rows. This lets
					// the layout widen that gap by the amount.
					throw new ExpandHorizontalPipeException(topBound - p3.Y);
				}
				// check next level bounds
				if (p3.Y > bottomBound)
				{
					throw new ExpandHorizontalPipeException(p3.Y - bottomBound);
				}
				
				// adjust segment bounds
				leftBound = System.Math.Max(leftBound, (p1.X < p2.X)?p5.X:p6.X);
				rightBound = System.Math.Min(rightBound, (p1.X < p2.X)?p6.X:p5.X);
				// check over vertex bounds
				if (System.Math.Min(p3.X, p4.X) < leftBound || System.Math.Max(p3.X, p4.X) > rightBound)
				{
					// Running out of room before any correction is not handled. Later on, only a
					// blocking edge leads to a relayout, given with the element that last failed.
					if (firstCicle)
					{
						throw new System.SystemException();
					}
					Element reason = myLinesManager.Reason;
					System.Object reasonOwner = reason.Object;
					if (reasonOwner is EdgeL)
					{
						throw new RelayoutException(reason, lastChecked);
					}
					throw new System.SystemException();
				}
				
				// mark that we are not in first cicle now
				firstCicle = false;
				
				// clear work variables
				lastChecked = null;
				
				// choose corrections depending on p3 and p4 equality
				if (p3.Equals(p4))
				{
					if (!myLinesManager.isCorrect(p3))
					{
						lastChecked = p3;
						correctPoint34();
						continue ;
					}
				}
				else
				{
					myLine.setPoints(p3.X, p3.Y, p4.X, p4.Y, edge);
					if (!myLinesManager.isCorrect(myLine))
					{
						lastChecked = myLine;
						correctLine3_4();
						continue ;
					}
					if (!myLinesManager.isCorrect(p3))
					{
						lastChecked = p3;
						correctPoint3();
						continue ;
					}
					if (!myLinesManager.isCorrect(p4))
					{
						lastChecked = p4;
						correctPoint4();
						continue ;
					}
				}
				myLine.setPoints(p5.X, p5.Y, p3.X, p3.Y, edge);
				if (!myLinesManager.isCorrect(myLine))
				{
					lastChecked = myLine;
					correctLine5_3();
					continue ;
				}
				myLine.setPoints(p6.X, p6.Y, p4.X, p4.Y, edge);
				if (myLinesManager.isCorrect(myLine))
				{
					// all points correct
					break;
				}
				lastChecked = myLine;
				correctLine6_4();
				
				// main cicle end
			}
		}
		/// <summary>
		/// Correction function
		/// </summary>
		private void  correctPoint34()
		{
			Element reason = myLinesManager.Reason;
			if (reason is Point)
			{
				Point point = (Point) reason;
				// first shift on p3
				myGeometer.shiftPointForOK(p3, point, dstDirection);
				// then shift on p4
				myGeometer.shiftPointForOK(p4, point, srcDirection);
				return ;
			}
			if (reason is Line)
			{
				Line line = (Line) reason;
				// first shift on p3
				myGeometer.shiftPointForOK(p3, line, dstDirection);
				// then shift on p4
				myGeometer.shiftPointForOK(p4, line, srcDirection);
				return ;
			}
			throw new System.SystemException();
		}
		/// <summary>
		/// Correction function
		/// </summary>
		private void  correctLine3_4()
		{
			Element reason = myLinesManager.Reason;
			int y34;
			if (reason is Point)
			{
				// shift on line <myLine> on reason point
				myGeometer.shiftLineForOK(myLine, (Point) reason, verticalDirection);
				// get value of y34
				y34 = myLine.Y1;
			}
			else if (reason is Line)
			{
				// An edge from another level cannot be moved by this router, so its row is relaid
				// out instead.
				EdgeL e = (EdgeL) reason.Object;
				// if line from same level - call to shift
				if (e.vertex1.level != level || e.vertex2.level != level)
				{
					throw new RelayoutException(reason, myLine);
				}
				// shift on line <myLine> on not cross reason line
				myGeometer.shiftLineForNotCross(myLine, (Line) reason, verticalDirection);
				// get value of y34
				y34 = myLine.Y1;
			}
			else
			{
				throw new System.SystemException();
			}
			// set new point positions
			p3.Y = p4.Y = y34;
			p3.X = p3xStart;
			p4.X = p4xStart;
			p5.X = p1.X;
			p6.X = p2.X;
		}
		/// <summary>
		/// Correction function
		/// </summary>
		private void  correctLine5_3()
		{
			Element reason = myLinesManager.Reason;
			if (reason is Point)
			{
				try
				{
					myGeometer.shiftOnePointForOK(p3, p5, (Point) reason, dstDirection);
				}
				catch (CannotShiftException)
				{
					throw new System.SystemException();
				}
			}
			else if (reason is Line)
			{
				try
				{
					myGeometer.shiftOnePointForNotCross(p3, p5, (Line) reason, dstDirection);
				}
				catch (CannotShiftException)
				{
					// Only a blocking line is resolved by relayout. Failing to clear a point or a
					// rectangle ends routing with an error.
					throw new RelayoutException(reason, myLine);
				}
			}
			else if (reason is Rectangle)
			{
				try
				{
					myGeometer.shiftOnePointForOK(p3, p5, (Rectangle) reason, dstDirection);
				}
				catch (CannotShiftException)
				{
					throw new System.SystemException();
				}
			}
			else
			{
				throw new System.SystemException();
			}
		}
		/// <summary>
		/// Correction function
		/// </summary>
		private void  correctLine6_4()
		{
			Element reason = myLinesManager.Reason;
			if (reason is Point)
			{
				try
				{
					myGeometer.shiftOnePointForOK(p4, p6, (Point) reason, srcDirection);
				}
				catch (CannotShiftException)
				{
					throw new System.SystemException();
				}
			}
			else if (reason is Line)
			{
				try
				{
					myGeometer.shiftOnePointForNotCross(p4, p6, (Line) reason, srcDirection);
				}
				catch (CannotShiftException)
				{
					// Same rule as correctLine5_3, on the p2 side.
					throw new RelayoutException(reason, myLine);
				}
			}
			else if (reason is Rectangle)
			{
				try
				{
					myGeometer.shiftOnePointForOK(p4, p6, (Rectangle) reason, srcDirection);
				}
				catch (CannotShiftException)
				{
					throw new System.SystemException();
				}
			}
			else
			{
				throw new System.SystemException();
			}
		}
		/// <summary>
		/// Correction function
		/// </summary>
		private void  correctPoint3()
		{
			Element reason = myLinesManager.Reason;
			if (reason is Point)
			{
				myGeometer.shiftPointForOK(p3, (Point) reason, dstDirection);
				return ;
			}
			if (reason is Line)
			{
				myGeometer.shiftPointForOK(p3, (Line) reason, dstDirection);
				return ;
			}
			throw new System.SystemException();
		}
		/// <summary>
		/// Correction function
		/// </summary>
		private void  correctPoint4()
		{
			Element reason = myLinesManager.Reason;
			if (reason is Point)
			{
				myGeometer.shiftPointForOK(p4, (Point) reason, srcDirection);
				return ;
			}
			if (reason is Line)
			{
				myGeometer.shiftPointForOK(p4, (Line) reason, srcDirection);
				return ;
			}
			throw new System.SystemException();
		}
		private void  shiftStartY()
		{
			int y3 = p3.Y;
			// shift on p3
			System.Collections.ArrayList objects = myLayoutingQueue.beforeObjects(edge);
			if (objects != null)
			{
				for (int i = 0; i < objects.Count; i++)
				{
					Processible item = (Processible) objects[i];
					if (!item.Processed || !(item is EdgeL))
					{
						continue;
					}
					EdgeL e = (EdgeL) item;
					// edge must be at the same level
					if (e.vertex1.level != level || e.vertex2.level != level || e.PointCount <= 3)
						continue;
					int y = e.getPointAt(2).Y;
					if (way == 1)
					{
						y3 = System.Math.Min(y3, y - myOptioner.nLinesSpace);
						int underSpace = e.aboveSpace;
						if (underSpace > 0)
						{
							y3 = System.Math.Min(y3, y - underSpace - myOptioner.nIconsSpace);
						}
					}
					else
					{
						y3 = System.Math.Max(y3, y + myOptioner.nLinesSpace);
						int aboveSpace = e.underSpace;
						if (aboveSpace > 0)
						{
							y3 = System.Math.Max(y3, y + aboveSpace + myOptioner.nIconsSpace);
						}
					}
				}
			}
			// take edge's icon space into account
			if (way == 1)
			{
				int underSpace = edge.underSpace;
				if (underSpace > 0)
				{
					y3 -= (underSpace + myOptioner.nIconsSpace - myOptioner.nLinesSpace);
				}
			}
			else
			{
				int aboveSpace = edge.aboveSpace;
				if (aboveSpace > 0)
				{
					y3 += (aboveSpace + myOptioner.nIconsSpace - myOptioner.nLinesSpace);
				}
			}
			// update <p3> and <p4> with new <y3>
			p3.Y = p4.Y = y3;
		}
		/// <summary>
		/// Trace results of function
		/// </summary>
		private void  trace()
		{
			// The point order must match the drawn path: p1, p5, p3, p4, p6, p2.
			myLineTracer.start(myLinesManager, edge);
			myLineTracer.addPoint(p1);
			myLineTracer.addPoint(p5);
			myLineTracer.addPoint(p3);
			myLineTracer.addPoint(p4);
			myLineTracer.addPoint(p6);
			myLineTracer.addPoint(p2);
			myLineTracer.finish();
		}
		/*--- Set of variables ----------------------------------------*/
		private Optioner myOptioner;
		private LinesManager myLinesManager;
		private Geometer myGeometer;
		private LayoutingQueue myLayoutingQueue;
		private VertexL[][] myLevels;
		private int[] myLevelsTop;
		private int[] myLevelsBottom;
		/// <summary>
		/// Internal variables
		/// </summary>
		private EdgeL edge;
		private VertexL v1;
		private VertexL v2;
		private int way; // директория, куда нужно гнать линии
		private int level;
		private Point p1;
		private Point p2;
		private Point p3;
		private Point p4;
		private Point p5;
		private Point p6;
		/// <summary>
		/// Internal variables
		/// </summary>
		private int topBound;
		private int bottomBound;
		private int leftBound;
		private int rightBound;
		private int leftPos;
		private int rightPos;
		private int srcDirection;
		private int dstDirection;
		private int verticalDirection;
		private int mediumSpace;
		private int p3xStart;
		private int p4xStart;
		private Element lastChecked;
		private LineTracer myLineTracer = new LineTracer();
		private Line myLine = new Line(0, 0, 0, 0, null);
	}
}
