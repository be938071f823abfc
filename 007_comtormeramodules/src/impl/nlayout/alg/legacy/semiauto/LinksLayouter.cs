/*
 * Base class for link routing strategies. It holds the options, the shared LinesManager, the
 * transpose flag and an InjectionsAssigner, and it gives subclasses shared steps over myVertices
 * and myEdges. These steps register edges with the lines manager, recompute changed end
 * injections, reroute self-links and cut loops out of edge polylines. Subclasses supply the full
 * layout, the single-edge layout and changeInjections. The helpers read myVertices and myEdges, so
 * those must be set before the helpers are called.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.gate;
namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{
	
	abstract class LinksLayouter
	{
        protected internal Optioner myOptioner;
		protected internal LinesManager myLinesManager;
		
		protected internal bool myTransponateFlag;
		
		protected internal InjectionsAssigner myInjectionsAssigner;
		
		protected internal VertexL[] myVertices;
		protected internal EdgeL[] myEdges;
		
		public LinksLayouter(Optioner optioner, LinesManager linesManager, bool transponate)
		{
			myOptioner = optioner;
			myLinesManager = linesManager;
			myTransponateFlag = transponate;
			myInjectionsAssigner = new InjectionsAssigner(myOptioner, myTransponateFlag);
		}
		
		public abstract void  doLayout(VertexL[] vertices, EdgeL[] edges);

		public abstract void  layoutEdgeWithSelectedPoint(EdgeL edge, VertexL[] vertices, EdgeL[] edges);
		
		/// <summary>
		/// Registers each edge that is not yet processed. For a selected edge, icons already
		/// registered are removed, unprocessed and reselected, so they are placed again.
		/// </summary>
		protected internal void  addToLinesManager()
		{
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (!edge.Processed)
				{
					edge.addToLinesManager(myLinesManager);
					edge.process();
					if (edge.Selected)
					{
						for (int j = 0; j < edge.IconCount; j++)
						{
							Icon icon = edge.getIconAt(j);
							if (icon.Processed)
							{
								myLinesManager.remove(icon);
								icon.unprocess();
								icon.Selected = true;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The change flags are reset after each edge, so a later call skips edges whose ends have
		/// not changed since.
		/// </summary>
		protected internal void  makeInjections()
		{
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.Selected)
				{
					makeInjections(edge);
					edge.srcChange = false;
					edge.dstChange = false;
				}
			}
		}
		
		/// <summary>
		/// Does nothing unless an end has changed. Self-links are rebuilt here, and all other edges
		/// go to the subclass.
		/// </summary>
		protected internal void  makeInjections(EdgeL edge)
		{
			if (!edge.srcChange && !edge.dstChange)
			{
				return ;
			}
			
			if (edge.vertex1 == edge.vertex2)
			{
				rerouteSelfConnect(edge);
				return ;
			}
			
			changeInjections(edge);
		}

		protected internal abstract void changeInjections(EdgeL e);
		
		protected internal void  rerouteSelfConnect(EdgeL e)
		{
			if (e.YLink)
			{
				rerouteSelfConnectYLink(e);
				return ;
			}
			// A custom shape taken from the attached GraphLink wins whenever it can be applied.
			if (keepSelfLinkCustomSize(e))
				return ;
			Point srcP = e.SrcInjectionPoint;
			Point dstP = e.DstInjectionPoint;
			
			// Builds a rectangular loop of five points. Example: src (10,20), dst (30,0) and space
			// 5 give x2=55 and y2=45. The points are (10,20),(10,45),(55,45),(55,0),(30,0).
			int x2 = 2 * dstP.X - srcP.X + myOptioner.nRectanglesSpace;
			int y2 = 2 * srcP.Y - dstP.Y + myOptioner.nRectanglesSpace;
			
			Point p2 = new Point(x2, y2);
			Point p3 = new Point(srcP.X, y2);
			Point p4 = new Point(x2, dstP.Y);
			
			e.resetPoints();
			
			e.addPoint(srcP);
			e.addPoint(p3);
			e.addPoint(p2);
			e.addPoint(p4);
			e.addPoint(dstP);
		}
		
		protected internal void  rerouteSelfConnectYLink(EdgeL e)
		{
			Point p1 = e.SrcInjectionPoint;
			Point p4 = e.DstInjectionPoint;
			
			// The end points are cloned so the detour corners can be moved without moving the end
			// points. The corners are offset along X, or along Y when transposed.
			Point p2 = (Point) p1.Clone();
			Point p3 = (Point) p4.Clone();
			
			if (!myTransponateFlag)
			{
				p2.X += myOptioner.selfConnectYLinkSize;
				p3.X += myOptioner.selfConnectYLinkSize;
			}
			else
			{
				p2.Y += myOptioner.selfConnectYLinkSize;
				p3.Y += myOptioner.selfConnectYLinkSize;
			}
			
			e.resetPoints();
			
			e.addPoint(p1);
			e.addPoint(p2);
			e.addPoint(p3);
			e.addPoint(p4);
		}
		
		/// <summary>
		/// Repeats until nothing changes for each selected edge. A forward scan cuts the polyline
		/// at its first crossing with the destination vertex and sets dstChange. A backward scan
		/// does the same with the source vertex and sets srcChange. A third scan removes a loop
		/// where two non-adjacent segments cross. Returns true if any edge changed.
		/// </summary>
		protected internal bool removeCycles()
		{
			bool edgeChanged = false;
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.Selected)
				{
					VertexL vertex1 = edge.vertex1;
					VertexL vertex2 = edge.vertex2;
					
					bool change = true;
					while (change)
					{
						change = false;
						int lastPointIndex = edge.PointCount;
						for (int j = 1; j < lastPointIndex; j++)
						{
							Point p1 = edge.getPointAt(j);
							Point p2 = edge.getPointAt(j - 1);
							Point crossPoint = Geometer.calculateCrossPoint(p2, p1, vertex2);
							if (crossPoint != null)
							{
								// A touch at the polyline's own final point, or at its start, is
								// ignored. A hit on a side of a LinkToLongSide vertex is also
								// ignored.
								if (j == lastPointIndex - 1 && crossPoint.X == p1.X && crossPoint.Y == p1.Y)
								{
									continue;
								}
								if (j == 1 && crossPoint.X == p2.X && crossPoint.Y == p2.Y)
								{
									continue;
								}
								if (vertex2.LinkToLongSide && (crossPoint.X == vertex2.Left || crossPoint.X == vertex2.Right || crossPoint.Y == vertex2.Top || crossPoint.Y == vertex2.Bottom))
								{
									continue;
								}
								
								// A cut that would delete the selected point is skipped, so the
								// selected point always survives.
								if (edge.SelectedPoint != null)
								{
									bool selectedPointFound = false;
									for (int k = j; k < lastPointIndex; k++)
									{
										if (edge.getPointAt(k) == edge.SelectedPoint)
										{
											selectedPointFound = true;
											break;
										}
									}
									if (selectedPointFound)
									{
										continue;
									}
								}
								// Example: with 5 points and a hit at j=2, index 3 is deleted
								// twice. Points 0,1,2 remain, and point 2 becomes the cross point.
								for (int k = j + 1; k < lastPointIndex; k++)
								{
									edge.deletePointAt(j + 1);
								}
								edge.setPointAt(j, crossPoint);
								edge.dstChange = true;
								
								change = true;
								break;
							}
						}
						lastPointIndex = edge.PointCount;
						for (int j = lastPointIndex - 2; j >= 0; j--)
						{
							Point p1 = edge.getPointAt(j);
							Point p2 = edge.getPointAt(j + 1);
							Point crossPoint = Geometer.calculateCrossPoint(p2, p1, vertex1);
							if (crossPoint != null)
							{
								if (j == 0 && crossPoint.X == p1.X && crossPoint.Y == p1.Y)
								{
									continue;
								}
								if (j == lastPointIndex - 2 && crossPoint.X == p2.X && crossPoint.Y == p2.Y)
								{
									continue;
								}
								if (vertex1.LinkToLongSide && (crossPoint.X == vertex1.Left || crossPoint.X == vertex1.Right || crossPoint.Y == vertex1.Top || crossPoint.Y == vertex1.Bottom))
								{
									continue;
								}
								
								if (edge.SelectedPoint != null)
								{
									bool selectedPointFound = false;
									for (int k = 0; k <= j; k++)
									{
										if (edge.getPointAt(k) == edge.SelectedPoint)
										{
											selectedPointFound = true;
											break;
										}
									}
									if (selectedPointFound)
									{
										continue;
									}
								}
								// Example: a hit at j=2 deletes index 0 twice. The old point 2
								// moves to index 0 and is replaced by the cross point, and the
								// later points are kept.
								for (int k = 0; k < j; k++)
								{
									edge.deletePointAt(0);
								}
								edge.setPointAt(0, crossPoint);
								edge.srcChange = true;
								
								change = true;
								break;
							}
						}
						lastPointIndex = edge.PointCount;
						bool crossFound = false;
						// Segments j and k are never adjacent. Example: with points 0..5, if
						// segments 0–1 and 3–4 cross, points 1..3 are replaced by the cross point
						// X, giving 0,X,4,5. A loop holding the selected point stops the scan for
						// this j.
						for (int j = 0; j < lastPointIndex - 3 && !crossFound; j++)
						{
							for (int k = j + 2; k < lastPointIndex - 1; k++)
							{
								Point p1 = edge.getPointAt(j);
								Point p2 = edge.getPointAt(j + 1);
								Point p3 = edge.getPointAt(k);
								Point p4 = edge.getPointAt(k + 1);
								Point crossPoint = Geometer.calculateCrossPoint(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y);
								if (crossPoint != null)
								{
									if (edge.SelectedPoint != null)
									{
										bool selectedPointFound = false;
										for (int l = j + 1; l <= k; l++)
										{
											if (edge.getPointAt(l) == edge.SelectedPoint)
											{
												selectedPointFound = true;
												break;
											}
										}
										if (selectedPointFound)
										{
											break;
										}
									}
									for (int l = j + 1; l <= k; l++)
									{
										edge.deletePointAt(j + 1);
									}
									edge.insertPointAt(j + 1, crossPoint);
									
									change = true;
									crossFound = true;
									break;
								}
							}
						}
						if (change)
						{
							edgeChanged = true;
						}
					}
				}
			}
			return edgeChanged;
		}
		
		/// <summary>
		/// Any exception while reading or applying the custom shape gives false, so the default
		/// detour is used instead.
		/// </summary>
		protected internal virtual bool keepSelfLinkCustomSize(EdgeL e)
		{
			bool assigned = false;
			try
			{
				object graphObj = e.UserObject;
				if (graphObj != null && graphObj is GraphLink)
				{
					GraphLink link = (GraphLink) graphObj;
					if (analyzeSelfLink(link))
					{
						Point shifts = calcShiftsForSelfLink(e);
						Point[] points = createPointsForSelfLink(link, shifts.X, shifts.Y);
						if (assignPointsToSelfLink(e, points))
							assigned = true;
					}
				}
			}
			catch (Exception)
			{
				assigned = false;
			}
			return assigned;
		}
		
		/// <summary>
		/// Accepts three or more points where the first point is left of the last and has a larger
		/// Y.
		/// </summary>
		protected internal virtual bool analyzeSelfLink(GraphLink link)
		{
			bool possSelfLink = false;
			System.Drawing.Point[] pts = link.PointsArray;
			int len = pts.Length;
			if (len >= 3)
			{
				System.Drawing.Point fp = pts[0];
				System.Drawing.Point lp = pts[len - 1];
				if (fp.X < lp.X && fp.Y > lp.Y)
					possSelfLink = true;
			}
			return possSelfLink;
		}

		/// <summary>
		/// The shift moves the link so its last X lands on the source's right side and its first Y
		/// lands on the source's bottom.
		/// </summary>
		protected internal virtual Point calcShiftsForSelfLink(EdgeL e)
		{
			GraphLink link = (GraphLink) e.UserObject;
			System.Drawing.Point[] pts = link.PointsArray;
			int len = pts.Length;
			System.Drawing.Point fp = pts[0];
			System.Drawing.Point lp = pts[len - 1];
			VertexL srcV = e.From;
			int srcV_right = srcV.Right;
			int srcV_bot = srcV.Bottom;
			int shiftX = srcV_right - (int)System.Math.Round((double)lp.X, System.MidpointRounding.AwayFromZero);
			int shiftY = srcV_bot - (int)System.Math.Round((double)fp.Y, System.MidpointRounding.AwayFromZero);
			return new Point(shiftX, shiftY);
		}

		protected internal virtual Point[] createPointsForSelfLink(GraphLink link, int shiftX, int shiftY)
		{
			System.Drawing.Point[] srcPts = link.PointsArray;
			int i, len = srcPts.Length;
			Point[] points = new Point[len];
			for (i = 0; i < len; i++)
			{
				int x = (int)System.Math.Round((double)srcPts[i].X, System.MidpointRounding.AwayFromZero);
				x += shiftX;
				int y = (int)System.Math.Round((double)srcPts[i].Y, System.MidpointRounding.AwayFromZero);
				y += shiftY;
				points[i] = new Point(x, y);
			}
			return points;
		}

		/// <summary>
		/// The points are applied only when the first X is at or right of the source's left side
		/// and the last Y is at or below its top. Otherwise the edge is left unchanged.
		/// </summary>
		protected internal virtual bool assignPointsToSelfLink(EdgeL e, Point[] points)
		{
			bool assigned = false;
			int len = points.Length;
			VertexL srcV = e.From;
			if (points[0].X >= srcV.Left && points[len - 1].Y >= srcV.Top)
			{
				e.resetPoints();
				for (int i = 0; i < len; i++)
				{
					e.addPoint(points[i]);
				}
				assigned = true;
			}
			return assigned;
		}
	}
}
