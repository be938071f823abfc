/*
 * Positions groups of link labels along a link's polyline. Each group is stacked top to bottom, as
 * wide as its widest label and as tall as all its labels together, and is anchored by its position
 * key: 0 and 1 beside the source shape, 2 and 3 halfway along the path, 4 and 5 beside the
 * destination shape. Intermediate points, bands and the quadrant are kept in static fields, so one
 * call must finish before another starts.
 */
using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Link;
using System.Collections.Generic;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class LinkLabelsPositioner
	{
		private const int ST_SCHEME = 1; // source shape top scheme
		private const int SB_SCHEME = 2; // source shape bottom scheme

		private static System.Drawing.Point p0;
		private static System.Drawing.Point p1;

		private static System.Drawing.Rectangle vPath;
		private static System.Drawing.Rectangle hPath;

		/// <summary>
		/// Set by setGeom and read by correctBounds: 1 for dx&gt;=0 and dy&gt;=0, 2 for dx&lt;0 and
		/// dy&gt;=0, 3 when both are negative, 4 for dx&gt;=0 and dy&lt;0.
		/// </summary>
		private static int quadrant;

		public static void updateLabelPositions(System.Collections.SortedList labels, ILinkShape link)
		{
			IDictionaryEnumerator it = labels.GetEnumerator();
			while(it.MoveNext())
			{
				// Each value must itself be a SortedList, and its labels are stacked in that
				// list's key order.
				ICollection labelGroup = ((SortedList)it.Value).Values;
				updateLabelsGroup(labelGroup, (int)it.Key, link);
			}
		}

		public static void updateLabelsGroup(ICollection group, int position, ILinkShape link)
		{
			Size groupSize = getGroupSize(group);

			Point location = getLocation(position, groupSize, link);

			Rectangle bounds = new Rectangle(location, groupSize);

			updateGroupLocations(group, bounds, position);
		}

		private static Point getLocation(int groupPosition, Size groupSize, ILinkShape link)
		{
			switch(groupPosition)
			{
				case 2:
				case 3:
					return getCTBLocation(groupPosition, groupSize, link);
				case 0:
					return getSTLocation(groupSize, link);
				case 1:
					return getSBLocation(groupSize, link);
				case 4:
					return getETLocation(groupSize, link);
				case 5:
					return getEBLocation(groupSize, link);
				default:
					return Point.Empty;
			}
		}

		private static void updateGroupLocations(ICollection group, Rectangle bounds, int position)
		{
			int y = bounds.Y;
			IEnumerator it = group.GetEnumerator();

			while(it.MoveNext())
			{
				IShape label = (IShape)it.Current;
				if(label != null)
				{
					Size s = label.Size;
					// Source groups align left, centre groups are centred and destination groups
					// align right. For example, bounds 50 wide and a label 30 wide give a centre
					// offset of 10. Each label goes below the previous one.
					if(position == 1 || position == 0)
					{ //source
						label.Location = new Point(bounds.X, y);
					}
					else if(position == 3 || position == 2)
					{ //center
						int dL = (int)Math.Round((double)((bounds.Width - s.Width) / 2f));
						label.Location = new Point(bounds.X + dL, y);
					}
					else if(position == 5 || position == 4)
					{ //destination
						label.Location = new Point(bounds.Right - s.Width, y);
					}
					y += s.Height;
				}
			}
		}

		/// <summary>
		/// Null entries are skipped; for example, labels 30x10 and 50x12 give a 50x22 group.
		/// </summary>
		private static Size getGroupSize(ICollection group)
		{
			Size size = Size.Empty;
			IEnumerator it = group.GetEnumerator();

			while(it.MoveNext())
			{
				IShape shape = (IShape)it.Current;
				if(shape != null)
				{
					Size s = shape.Size;
					if(size.Width < s.Width)
					{
						size.Width = s.Width;
					}
					size.Height += s.Height;
				}
			}
			return size;
		}

		/// <summary>
		/// Finds the point halfway along the polyline. The first pass sums the segment lengths, and
		/// the second finds the segment that crosses the half mark. For example, (0,0)-(20,0) gives
		/// p = 2 and the point (10,0); for (0,0),(10,0),(10,10), partLength 0 makes p infinite and
		/// the result is the corner (10,0). With fewer than two points, p is NaN and (0,0) is
		/// returned.
		/// </summary>
		private static Point getCTBLocation(int position, Size groupSize, ILinkShape link)
		{
			double fullLength = 0;
			Point p0 = Point.Empty, p1 = Point.Empty;

			int i;
			for(i = 1; i < link.PointCount; ++i)
			{
				p0 = link.getPointAt(i - 1);
				p1 = link.getPointAt(i);
				fullLength += getDistance(p0, p1);
			}
			double halfLength = fullLength / 2.0;

			fullLength = 0;

			double partLength = 0.0;
			double curLength = 0.0;
			for(i = 1; i < link.PointCount; ++i)
			{
				p0 = link.getPointAt(i - 1);
				p1 = link.getPointAt(i);
				curLength = getDistance(p0, p1);
				if(fullLength + curLength > halfLength)
				{
					partLength = halfLength - fullLength;
					break;
				}
				else
				{
					fullLength += curLength;
				}
			}
			int x = p0.X;
			int y = p0.Y;

			double p = curLength / partLength;

			if(!double.IsNaN(p) && 0 != p)
			{
				x = (int)(p0.X + (p1.X - p0.X) / p);
				y = (int)(p0.Y + (p1.Y - p0.Y) / p);
			}

			// An empty rectangle makes setGeom use the p0-to-p1 direction of that segment.
			// Position 2 then takes the ST scheme and position 3 the SB scheme.
			setGeom(Rectangle.Empty, p0, p1);

			correctBounds((2) == position ? ST_SCHEME : SB_SCHEME, groupSize, ref x, ref y);

			return new Point(x, y);
		}

		private static Point getSTLocation(Size groupSize, ILinkShape link)
		{
			p0 = link.getPointAt(0);
			p1 = link.getPointAt(1);
			setPathRects(link.SourceShape.DisplayBox, groupSize);
			setGeom(link.SourceShape.DisplayBox, p0, p1);
			// Positions 0 and 5 take the horizontal band for even quadrants and the vertical band
			// for odd ones; positions 1 and 4 do the opposite.
			Rectangle path = (quadrant % 2 == 0) ? hPath : vPath;
			correctPoints(link.SourceShape.DisplayBox, path);

			// Bisects from the end point, which is taken to be inside the band, toward the
			// adjusted p1 outside it. The result is a point just beyond the band edge.
			p1 = getIntersectionPoint(path, p0, p1);
			int x = p1.X;
			int y = p1.Y;
			correctBounds(ST_SCHEME, groupSize, ref x, ref y);

			return new Point(x, y);
		}

		private static Point getSBLocation(Size groupSize, ILinkShape link)
		{
			p0 = link.getPointAt(0);
			p1 = link.getPointAt(1);
			setPathRects(link.SourceShape.DisplayBox, groupSize);
			setGeom(link.SourceShape.DisplayBox, p0, p1);
			Rectangle path = (quadrant % 2 != 0) ? hPath : vPath;
			correctPoints(link.SourceShape.DisplayBox, path);

			p1 = getIntersectionPoint(path, p0, p1);
			int x = p1.X;
			int y = p1.Y;
			correctBounds(SB_SCHEME, groupSize, ref x, ref y);

			return new Point(x, y);
		}

		private static Point getETLocation(Size groupSize, ILinkShape link)
		{
			p0 = link.getPointAt(link.PointCount - 1);
			p1 = link.getPointAt(link.PointCount - 2);
			setPathRects(link.DestinationShape.DisplayBox, groupSize);
			setGeom(link.DestinationShape.DisplayBox, p0, p1);
			Rectangle path = (quadrant % 2 != 0) ? hPath : vPath;
			correctPoints(link.DestinationShape.DisplayBox, path);

			p1 = getIntersectionPoint(path, p0, p1);
			int x = p1.X;
			int y = p1.Y;
			correctBounds(SB_SCHEME, groupSize, ref x, ref y);

			return new Point(x, y);
		}

		private static Point getEBLocation(Size groupSize, ILinkShape link)
		{
			p0 = link.getPointAt(link.PointCount - 1);
			p1 = link.getPointAt(link.PointCount - 2);
			setPathRects(link.DestinationShape.DisplayBox, groupSize);
			setGeom(link.DestinationShape.DisplayBox, p0, p1);
			Rectangle path = (quadrant % 2 == 0) ? hPath : vPath;
			correctPoints(link.DestinationShape.DisplayBox, path);

			p1 = getIntersectionPoint(path, p0, p1);
			int x = p1.X;
			int y = p1.Y;
			correctBounds(ST_SCHEME, groupSize, ref x, ref y);

			return new Point(x, y);
		}

		/* Only used by source/destination positions.
		* Offset the endpoint slightly away from the figure,
		* so that the path search ray will be able to cross the label path.
		*/
		private static void correctPoints(Rectangle figRect, Rectangle path)
		{
			// Example: p0 (0,0) and p1 (10,0), with p1 inside a 100x30 band but outside the shape,
			// give k = 150/10 = 15, so p1 moves to (150,0), past the band edge.
			if(path.Contains(p1))
			{
				double d = getDistance(p0, p1);
				double k = (d != 0) ? 1.5 * Math.Max(path.Width, path.Height) / d : 0.0;
				double x, y;
				if(figRect.Contains(p1))
				{
					x = p1.X + k * (p0.X - p1.X);
					y = p1.Y + k * (p0.Y - p1.Y);
				}
				else
				{
					x = p0.X + k * (p1.X - p0.X);
					y = p0.Y + k * (p1.Y - p0.Y);
				}
				p1 = new Point((int)x, (int)y);
			}
		}

		/// <summary>
		/// Each step halves the gap, replacing whichever end lies on the midpoint's side, until the
		/// ends are within 2 pixels. The end returned lies outside rect. The result only marks the
		/// edge crossing when a0 starts inside rect and a1 outside.
		/// </summary>
		private static Point getIntersectionPoint(Rectangle rect, Point a0, Point a1)
		{
			while(getDistance(a0, a1) > 2)
			{
				int x = (int)Math.Round((a0.X + a1.X) / 2.0);
				int y = (int)Math.Round((a0.Y + a1.Y) / 2.0);
				Point center = new Point(x, y);

				if(rect.Contains(center))
				{
					a0 = center;
				}
				else
				{
					a1 = center;
				}
			}
			return a1;
		}

		/// <summary>
		/// Example: a display box (100,100,50,20) and a group of 40x10 give hPath (55,95,140,30),
		/// widened by the group width plus 5 on each side, and vPath (95,85,60,50), heightened by
		/// the group height plus 5.
		/// </summary>
		private static void setPathRects(Rectangle fr, Size gSize)
		{
			int d = 5; // 5 pixels away from the shapes

			int x = d + gSize.Width;
			int y = d + gSize.Height;

			hPath = new Rectangle(fr.X - x, fr.Y - d, fr.Width + x * 2, fr.Height + d * 2);
			vPath = new Rectangle(fr.X - d, fr.Y - y, fr.Width + d * 2, fr.Height + y * 2);
		}

		/// <summary>
		/// The direction is a0 to a1, reversed when a1 lies inside a non-empty figRect. Zero
		/// components count as non-negative, so a zero vector gives quadrant 1.
		/// </summary>
		private static void setGeom(Rectangle figRect, Point a0, Point a1)
		{
			int dx, dy;

			if(!figRect.IsEmpty && figRect.Contains(a1))
			{
				dx = a0.X - a1.X;
				dy = a0.Y - a1.Y;
			}
			else
			{
				dx = a1.X - a0.X;
				dy = a1.Y - a0.Y;
			}

			if(dx >= 0)
			{
				quadrant = (dy >= 0) ? 1 : 4;
			}
			else
			{
				quadrant = (dy >= 0) ? 2 : 3;
			}
		}

		/// <summary>
		/// Moves the anchor so the group lies to one side of it. Example: anchor (100,50) and group
		/// 40x10 with ST in quadrant 4 give (60,40), while SB in quadrant 4 leaves the anchor
		/// unchanged.
		/// </summary>
		private static void correctBounds(int scheme, Size size, ref int x, ref int y)
		{
			switch(scheme)
			{
				case ST_SCHEME:
					switch(quadrant)
					{
						case 2:
							break;
						case 1:
							y -= size.Height;
							break;
						case 3:
							x -= size.Width;
							break;
						case 4:
							x -= size.Width;
							y -= size.Height;
							break;
						default:
							break;
					}
					break;
				case SB_SCHEME:
					switch(quadrant)
					{
						case 1:
							x -= size.Width;
							break;
						case 2:
							x -= size.Width;
							y -= size.Height;
							break;
						case 3:
							y -= size.Height;
							break;
						default:
							break;
					}
					break;
				default:
					break;
			}
		}

		private static double getDistance(Point a0, Point a1)
		{
			return Math.Sqrt((a0.X - a1.X) * (a0.X - a1.X) + (a0.Y - a1.Y) * (a0.Y - a1.Y));
		}
	}
}
