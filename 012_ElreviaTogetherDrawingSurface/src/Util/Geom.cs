using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.Util
{
	/// <summary>
	/// Aids with geometric calculations
	/// </summary>
	public class Geom
	{
		/// <summary>
		/// Determines whether a set of points all have zero as X and Y values.
		/// </summary>
		/// <param name="points">A list of points</param>
		/// <returns>true if all points are empty (0, 0). false otherwise.</returns>
		public static bool pathIsEmpty(ICollection points)
		{
			// Every item must be a Point or the cast throws. An empty collection yields true.
			foreach(Point p in points)
			{
				if (!p.IsEmpty)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Determines whether points all have same X and Y values.
		/// </summary>
		/// <param name="points">A list of points</param>
		/// <returns>true if all points are the same.</returns>
		public static bool pathIsPoint(ICollection points)
		{
			// An empty collection is not a point, and a single point always is.
			if ( points.Count == 0 )
				return false;
			if ( points.Count == 1 )
				return true;
			Point prev = Point.Empty;
			bool first = true;
			// Every later point is compared with the first one, so any difference returns false.
			foreach(Point p in points)
			{
				if (first)
				{
					prev = p;
					first = false;
				}
				else
				{
					if (!p.Equals(prev))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the distance between the shortest line between the rectangle and the point.
		/// </summary>
		/// <param name="rect">A Rectangle</param>
		/// <param name="pt">A Point</param>
		/// <returns>Returns the distance between the shortest line between the rectangle and the point.</returns>
		public static double DistanceFromRectToPoint(Rectangle rect, Point pt)
		{
			// Only the four edges are measured, so a point inside gets its distance to the nearest
			// edge, not zero. For rect (0,0,10,10) and pt (5,3) the result is 3.
			Point r1 = new Point(rect.Left, rect.Top);
			Point r2 = new Point(rect.Right, rect.Top);
			Point r3 = new Point(rect.Right, rect.Bottom);
			Point r4 = new Point(rect.Left, rect.Bottom);
			double d1 = DistanceFromSegmentToPoint(r1, r4, pt);
			double d2 = DistanceFromSegmentToPoint(r4, r3, pt);
			double d3 = DistanceFromSegmentToPoint(r3, r2, pt);
			double d4 = DistanceFromSegmentToPoint(r2, r1, pt);
			return Math.Min(Math.Min(d1, d2), Math.Min(d3, d4));
		}
		
		/// <summary>
		/// Returns union of two rectangles as rectangle, supporting empty rectangles.
		/// </summary>
		/// <param name="r1">First rectangle.</param>
		/// <param name="r2">Second rectangle.</param>
		/// <returns>Union of rectangles.</returns>		
		public static Rectangle UnionRects(Rectangle r1, Rectangle r2)
		{
			// Rectangle.Union with an empty rectangle would stretch the result to the origin. For
			// example, (0,0,0,0) with (10,10,5,5) gives (0,0,15,15). Skipping empties keeps the
			// result tight.
			if (r1.IsEmpty && r2.IsEmpty)
				return Rectangle.Empty;
			if (r1.IsEmpty)
				return r2;
			if (r2.IsEmpty)
				return r1;
			return Rectangle.Union(r1, r2);
		}
	
		public static Point RectangleCenter(Rectangle rect)
		{
			// Math.Round rounds halves to even, so width 5 gives offset 2 (2.5 to 2) and width 7
			// gives offset 4 (3.5 to 4).
			int x = rect.X + (int)Math.Round(rect.Width/2.0F);
			int y = rect.Y + (int)Math.Round(rect.Height/2.0F);
			return new Point(x, y);
		}

		public static PointF RectangleCenter(RectangleF rect)
		{
			float x = rect.X + (float)Math.Round(rect.Width/2.0F);
			float y = rect.Y + (float)Math.Round(rect.Height/2.0F);
			return new PointF(x, y);
		}

		/// <summary>
		/// Vertical and horizontal lines are answered first because the general formula would
		/// divide by a zero deltax, or by a zero slope k.
		/// </summary>
		public static double DistanceToLine(Point lp1, Point lp2, Point p)
		{
			if (lp1.X == lp2.X)
				return Math.Abs(p.X - lp1.X);
			if (lp1.Y == lp2.Y)
				return Math.Abs(p.Y - lp1.Y);
			double miny = Math.Min(lp1.Y, lp2.Y);
			double deltax = Math.Abs(lp2.X - lp1.X);
			double deltay = Math.Abs(lp2.Y - lp1.Y);
			// k is the slope's magnitude only, used for the angle. The horizontal offsets keep
			// their signs and are measured from the endpoint with the smaller Y.
			double k = deltay / deltax;
			double alpha = Math.Atan(k);
			double beta = (p.Y - miny) * (lp2.X - lp1.X) / (double)(lp2.Y - lp1.Y);
			double minx = lp1.Y < lp2.Y ? lp1.X : lp2.X;
			double beta1 = Math.Abs(beta - (p.X - minx));
			return beta1*Math.Sin(alpha);
		}

		/// <summary>
		/// The foot of the perpendicular is linePt1 + k*(linePt2-linePt1), with k = dot/len². It is
		/// clamped to the endpoints. For segment (0,0)-(10,0) and pt (4,3), k = 40/100 = 0.4, the
		/// foot is (4,0) and the distance is 3.
		/// </summary>
		public static double DistanceFromSegmentToPoint(PointF linePt1, PointF linePt2, PointF pt)
		{
			if (linePt1.Equals(linePt2))
				return distance(linePt1, pt);

			if (linePt1.Equals(pt) || linePt2.Equals(pt))
				return 0;

			double dx21 = linePt2.X - linePt1.X;
			double dy21 = linePt2.Y - linePt1.Y;
			double dx021 = pt.X - linePt1.X;
			double dy021 = pt.Y - linePt1.Y;

			double seg1DotPt = dx021 * dx21 + dy021 * dy21;
			//dist2 = vector21 * vector21
			double dist2 = dx21 * dx21 + dy21 * dy21;

			// A non-positive dot product means the foot lies before linePt1, so that endpoint is
			// nearest.
			if (seg1DotPt <= 0)
				return distance(pt, linePt1);

			// A dot product of at least len² means the foot lies past linePt2.
			if (dist2 <= seg1DotPt)
				return distance(pt, linePt2);

			double k = seg1DotPt / dist2;
			PointF linePt0 = new PointF((float)(linePt1.X + k * dx21), (float)(linePt1.Y + k * dy21));
			return distance(linePt0, pt);
		}

		/// <summary>
		/// Returns the slice of newPath that remains after dropping leading and trailing segments
		/// equal to originalPath. For [A,B,C,D] versus [A,B,X,D], begin is 1 and end is 0, giving
		/// [B,X,D]. The result is null when either scan finds no differing segment, including paths
		/// shorter than two points.
		/// </summary>
		public static Point[] getPathsDifference(Point[] originalPath, Point[] newPath)
		{
			int deltaLenBegin = -1;
			for (int i = 0; i < originalPath.Length-1 && i < newPath.Length-1; i++)
				if (originalPath[i] != newPath[i] || originalPath[i+1] != newPath[i+1])
				{
					deltaLenBegin = i;
					break;
				}

			int deltaLenEnd = -1;
			for (int i = 0; i < originalPath.Length-1 && i < newPath.Length-1; i++)
				if (originalPath[originalPath.Length-1-i] != newPath[newPath.Length-1-i] || originalPath[originalPath.Length-2-i] != newPath[newPath.Length-2-i])
				{
					deltaLenEnd = i;
					break;
				}

			if (deltaLenBegin == -1 || deltaLenEnd == -1)
				return null;

			// The length subtracts both matched runs from newPath's length.
			Point[] rr = new Point[newPath.Length - deltaLenEnd - deltaLenBegin];
			for (int i = 0; i < rr.Length; i++)
			{
				rr[i] = newPath[deltaLenBegin + i];
			}
			return rr;
		}

		/// <summary>
		/// Determines if a point falls between two other points.
		/// </summary>
		public static bool LineContainsPoint(PointF linePt1, PointF linePt2, PointF pt)
		{
			// An inclusive bounding-box test is combined with the exact
			// collinearity test below.
			return Math.Min(linePt1.X, linePt2.X) <= pt.X && pt.X <= Math.Max(linePt1.X, linePt2.X) && Math.Min(linePt1.Y, linePt2.Y) <= pt.Y && pt.Y <= Math.Max(linePt1.Y, linePt2.Y) && InfiniteLineContainsPoint(linePt1, linePt2, pt);
		}
		public static bool InfiniteLineContainsPoint(PointF linePt1, PointF linePt2, PointF pt)
		{
			// Both cross products must be exactly zero. No tolerance is applied to the float
			// coordinates.
			double ddr = (linePt2.X-linePt1.X) * (linePt2.Y-pt.Y) - (linePt2.Y-linePt1.Y) * (linePt2.X-pt.X);
			double ddm = ((linePt1.Y-pt.Y) * (linePt2.X-pt.X)) - ((linePt1.X-pt.X) * (linePt2.Y-pt.Y));

			return ddr == 0.0 && ddm == 0.0;
		}
		/// <summary>
		/// Each coordinate is rounded to the nearest integer first, so 0.6 and 1.4 both become 1.
		/// </summary>
		public static bool coincidentPoints(PointF pt1, PointF pt2)
		{
			int x1 = (int)Math.Round((double)pt1.X);
			int y1 = (int)Math.Round((double)pt1.Y);
			int x2 = (int)Math.Round((double)pt2.X);
			int y2 = (int)Math.Round((double)pt2.Y);
			return x1 == x2 && y1 == y2;
		}
		public static bool pointListsEqual(ICollection list1, ICollection list2)
		{
			if (list1 == null && list2 == null) //both null - identical
				return true;
			if (list1 == null || list2 == null) //one of the two is null but not both - cannot be identical
				return false;

			if (list1.Count != list2.Count)
				return false;
			IEnumerator i1 = list1.GetEnumerator();
			IEnumerator i2 = list2.GetEnumerator();
			// The counts are already equal, so both enumerators end together. Elements must be
			// Point.
			while (i1.MoveNext() && i2.MoveNext())
			{
				Point p1 = (Point)i1.Current;
				Point p2 = (Point)i2.Current;
				if (!p1.Equals(p2))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Parameter order is segment p1-p3, then the tested point p2. u is the projection fraction
		/// along the segment, and the point passes when its per-axis offset from the foot is under
		/// 2 units.
		/// </summary>
		public static bool LineContainsPoint(Point p1, Point p3, Point p2)
		{
			//identical points
			if (p1.Equals(p3))
				return distance(makePoint(p1), makePoint(p2)) < 2.0f;
			// The identical-endpoint case above keeps len2 from being zero here.
			double ax = p3.X - p1.X;
			double ay = p3.Y - p1.Y;
			double dx = p2.X - p1.X;
			double dy = p2.Y - p1.Y;
			double len2 = (ax*ax+ay*ay);
			double u = (dx*ax+dy*ay)/len2;
			if (u < 0.0 || u > 1.0)
				return false;
			double delx = u*ax - dx;
			double dely = u*ay - dy;
			double len = Math.Max(Math.Abs(delx), Math.Abs(dely));
			return len < 2.0;
		}

		public static Point South (Rectangle r)
		{
			// Integer division truncates, so width 5 gives a centre offset of 2.
			return new Point (r.X+r.Width/2, r.Y + r.Height);
		}
		public static Point Center (Rectangle r)
		{
			return new Point (r.X+r.Width/2, r.Y + r.Height/2);
		}
		public static Point West (Rectangle r)
		{
			return new Point (r.X, r.Y + r.Height/2);
		}
		public static Point East (Rectangle r)
		{
			return new Point (r.X+r.Width, r.Y + r.Height/2);
		}
		public static Point North (Rectangle r)
		{
			return new Point (r.X+r.Width/2, r.Y);
		}

		/// <summary>
		/// Clamps value into min..max. If min &gt; max, max wins because it is applied last.
		/// </summary>
		public static int Range(int min, int max, int value)
		{
			if (value < min)
				value = min;
			if (value > max)
				value = max;
			return value;
		}

		public static long Length2(int x1, int y1, int x2, int y2)
		{
			// The products are computed in int and only then widened to long, so large coordinates
			// overflow before the widening.
			return (x2-x1)*(x2-x1) + (y2-y1)*(y2-y1);
		}

		public static long Length(int x1, int y1, int x2, int y2)
		{
			return (long)Math.Sqrt(Length2(x1, y1, x2, y2));
		}

		/// <summary>
		/// Scaling dy by Width and dx by Height maps the rectangle onto a square. A corner
		/// therefore always sits at a 45 degree multiple.
		/// </summary>
		public static double PointToAngle(Rectangle r, Point p)
		{
			int dx = p.X - (r.X + r.Width/2);
			int dy = p.Y - (r.Y + r.Height/2);
			return Math.Atan2(dy*r.Width, dx*r.Height);
		}

		/// <summary>
		/// Maps the angle onto the rectangle's border. Angle 0 gives sin 0, so x = Width, and y =
		/// (1+0)/2*Height: the east midpoint.
		/// </summary>
		public static Point AngleToPoint(Rectangle r, double angle)
		{
			double sin = Math.Sin(angle);
			double cos = Math.Cos(angle);
			double epsilon = 0.0001;

			int x = 0;
			int y = 0;
			// When sin is near zero, x cannot be derived from the ratio, so it snaps to the left
			// or right edge by the sign of cos.
			if (Math.Abs(sin) > epsilon)
			{
				x = (int)((1 + cos/Math.Abs(sin))/2*r.Width);
				x = Range(0, r.Width, x);
			}
			else
			{
				if (cos >= 0) x = r.Width;
			}
			if (Math.Abs(cos) > epsilon)
			{
				y = (int)((1 + sin/Math.Abs(cos))/2*r.Height);
				y = Range(0, r.Height, y);
			}
			else
			{
				if (sin >= 0) y = r.Height;
			}

			return new Point (r.X+x, r.Y+y);
		}

		/// <summary>
		/// The point is relative to the origin, and each coordinate is truncated toward zero.
		/// </summary>
		public static Point PolarToPoint(double angle, double fx, double fy)
		{
			double sin = Math.Sin(angle);
			double cos = Math.Cos(angle);
			return new Point((int)(fx*cos), (int)(fy*sin));
		}

		public static Point OvalAngleToPoint(Rectangle r, double angle)
		{
			Point center = Geom.Center (r);
			Point p = PolarToPoint(angle, r.Width/2, r.Height/2);
			return new Point(center.X+p.X, center.Y+p.Y);
		}

		/// <summary>
		/// Angles are in degrees. The offset from the start is normalised into [0,360) before
		/// comparing it with the extent. For angle -30, start 0 and extent 90, the offset becomes
		/// 330, which lies outside.
		/// </summary>
		private static bool angleInInterval(double angle, double angleStart, double angleExtent)
		{
			double angle1 = angle - angleStart;
			while (angle1 >= 360)
				angle1 -= 360;
			while (angle1 < 0)
				angle1 += 360;
			return angle1 <= angleExtent;
		}

		/// <summary>
		/// The segment is x1 + t*dx, with t in [0,1] limiting it to the segment. Substituting it
		/// into the ellipse gives a0*t² + 2*a1*t + a2 = 0, hence delta = a1² - a0*a2 without a
		/// factor of 4.
		/// </summary>
		public static ICollection IntersectLineArc(PointF lineStart, PointF lineEnd, RectangleF arcRect, double arcAngleStart, double arcAngleExtent)
		{
			//x^2/a^2 + y^2/b^2 == 1, where (0,0) is the center of the ellipse
			PointF pCenter = RectangleCenter(arcRect);
			float a = arcRect.Width/2.0F;
			float b = arcRect.Height/2.0F;
			float xo = pCenter.X;
			float yo = pCenter.Y;

			float xs = lineStart.X;
			float ys = lineStart.Y;
			float xe = lineEnd.X;
			float ye = lineEnd.Y;

			//translate to make the ellipse center the origin
			float x1 = xs - xo;
			float y1 = ys - yo;
			float dx = xe - xs;
			float dy = ye - ys;

			float aaa = 1/a/a;
			float bbb = 1/b/b;

			float a0 = aaa*dx*dx + bbb*dy*dy;
			float a1 = aaa*dx*x1 + bbb*dy*y1;
			float a2 = aaa*x1*x1 + bbb*y1*y1 - 1;

			float delta = a1*a1-a0*a2;
			// A zero-length line makes a0 zero, so the point is tested directly against the
			// ellipse with exact float equality.
			if (lineStart.Equals(lineEnd))
			{
				if ((lineStart.X-xo)*(lineStart.X-xo)*aaa + (lineStart.Y-yo)*(lineStart.Y-yo)*bbb == 1)
				{
					//calculate the angles
					double angle = Math.Atan2((lineStart.Y-yo)*a, (lineStart.X-xo)*b)*180.0/Math.PI;
					if (angleInInterval(angle, arcAngleStart, arcAngleExtent))
						return new ArrayList{lineStart};
				}
				return new ArrayList();//??? no point can be found
			}
			if (delta < 0)
				return new ArrayList(); //no point can be found

			delta = (float)Math.Sqrt(delta);
			float t1 = (-a1 + delta)/a0;
			float t2 = (-a1 - delta)/a0;

			// The points are used as hashtable keys so a tangent, where t1 equals t2, is reported
			// once.
			Hashtable h = new Hashtable();

			if (t1 >= 0.0 && t1 <= 1.0)
			{
				float xx = xs + t1*dx;
				float yy = ys + t1*dy;
				//calculate the angles
				double angle = Math.Atan2((yy-yo)*a, (xx-xo)*b)*180.0/Math.PI;
				if (angleInInterval(angle, arcAngleStart, arcAngleExtent))
					h[new PointF(xx, yy)] = null;
			}

			if (t2 >= 0.0 && t2 <= 1.0)
			{
				float xx = xs + t2*dx;
				float yy = ys + t2*dy;
				//calculate the angles
				double angle = Math.Atan2((yy-yo)*a, (xx-xo)*b)*180.0/Math.PI;
				if (angleInInterval(angle, arcAngleStart, arcAngleExtent))
					h[new PointF(xx, yy)] = null;
			}
			return h.Keys;
		}

		/// <summary>
		/// Intersects two lines. No normalizing of start and end points is performed.
		/// </summary>
		/// <param name="start1"></param>
		/// <param name="end1"></param>
		/// <param name="start2"></param>
		/// <param name="end2"></param>
		/// <returns></returns>
		public static ICollection IntersectLines(PointF start1, PointF end1, PointF start2, PointF end2)
		{
			// Zero-length inputs are handled first because they make den zero without being
			// parallel lines.
			if (start1.Equals(end1) && start2.Equals(end2))
				if (start1.Equals(start2))
					return new ArrayList{start1};
				else
					return new ArrayList();

			if (start1.Equals(end1) && !start2.Equals(end2))
				if (LineContainsPoint(start2, end2, start1))
					return new ArrayList{start1};
				else
					return new ArrayList();

			if (start2.Equals(end2) && !start1.Equals(end1))
				if (LineContainsPoint(start1, end1, start2))
					return new ArrayList{start2};
				else
					return new ArrayList();

			// den is the cross product of the two directions. t1/den and t2/den are the parameters
			// along the first and second segment.
			float den = (end1.X - start1.X) * (end2.Y - start2.Y) - (end1.Y - start1.Y) * (end2.X - start2.X);
			float t1 = (start1.Y - start2.Y) * (end2.X - start2.X) - (start1.X - start2.X) * (end2.Y - start2.Y);
			float t2 = (start1.Y - start2.Y) * (end1.X - start1.X) - (start1.X - start2.X) * (end1.Y - start1.Y);
			if (den == 0.0)
			{
				//parallel segments, find a point that belongs to both segments
				if (t1 == 0)
				{
					//collinear segments
					if (start1.X != end1.X)
					{
						// Collinear overlap is compared on X, or on Y for vertical segments. The
						// two returned points are the overlap's ends and can be equal when the
						// segments only touch.
						if (Math.Max(start1.X, end1.X) < Math.Min(start2.X, end2.X) || Math.Max(start2.X, end2.X) < Math.Min(start1.X, end1.X))
							return new ArrayList();
						ArrayList r = new ArrayList();
						PointF s1 = (start1.X < end1.X) ? start1 : end1;
						PointF e1 = (start1.X < end1.X) ? end1 : start1;
						PointF s2 = (start2.X < end2.X) ? start2 : end2;
						PointF e2 = (start2.X < end2.X) ? end2 : start2;
						r.Add((s1.X > s2.X) ? s1 : s2);
						r.Add((e1.X < e2.X) ? e1 : e2);

						return r;
					}
					else
					{
						if (Math.Max(start1.Y, end1.Y) < Math.Min(start2.Y, end2.Y) || Math.Max(start2.Y, end2.Y) < Math.Min(start1.Y, end1.Y))
							return new ArrayList();
						ArrayList r = new ArrayList();
						PointF s1 = (start1.Y < end1.Y) ? start1 : end1;
						PointF e1 = (start1.Y < end1.Y) ? end1 : start1;
						PointF s2 = (start2.Y < end2.Y) ? start2 : end2;
						PointF e2 = (start2.Y < end2.Y) ? end2 : start2;
						r.Add((s1.Y > s2.Y) ? s1 : s2);
						r.Add((e1.Y < e2.Y) ? e1 : e2);

						return r;
					}
				}
				else 
				{
					//parallel lines
					return new ArrayList();
				}
			}
			else
			{
				float u1 = t1/den;
				float u2 = t2/den;
				if ((0 <= u1 && u1 <= 1) &&
					(0 <= u2 && u2 <= 1))
				{
					float x = start1.X + (end1.X - start1.X)*u1;
					float y = start1.Y + (end1.Y - start1.Y)*u1;
					return new ArrayList{(new PointF(x,y))};
				}
				else
				{
					return new ArrayList();//no intersection
				}
			}
		}

		/// <summary>
		/// Point.Empty marks no intersection, so a real intersection at (0,0) looks the same.
		/// </summary>
		public static Point Intersect(int xa, int ya, int xb, int yb, int xc, int yc, int xd, int yd)
		{
			double den = (xb - xa) * (yd - yc) - (yb - ya) * (xd - xc);
			double t1 = (ya-yc)*(xd-xc)-(xa-xc)*(yd-yc);
			double t2 = (ya-yc)*(xb-xa)-(xa-xc)*(yb-ya);
			if (den == 0.0)
			{
				//parallel lines, find a point that belongs to both segments
				if (t1 == 0)
				{
					//collinear segments
					if ((xa < xb && (xb < xc || xb < xd)) || (xa > xb && (xb > xc || xb > xd)))
						return new Point(xb, yb);
					return new Point(xa, ya);
				}
				else 
				{
					//parallel lines
					return Point.Empty;
				}
			}
			else
			{
				double u1 = t1/den;
				double u2 = t2/den;
				if ((0 <= u1 && u1 <= 1) &&
					(0 <= u2 && u2 <= 1))
				{
					int x1 = (int)(xa + (xb-xa)*u1);
					int y1 = (int)(ya + (yb-ya)*u1);
					return new Point(x1, y1);
				}
				else
				{
					return Point.Empty;//no intersection
				}
			}
		}

		public static bool TriangleContainsPoint(Point triPt1, Point triPt2, Point triPt3, Point pt)
		{
			//is the poit within the triangle bounds?
			Rectangle r1 = Geom.Bounds(new Point[] { triPt1, triPt2, triPt3 });
			if (pt.X < r1.Left || pt.X > r1.Right || pt.Y < r1.Top || pt.Y > r1.Bottom)
				return false;

			//if the point is on the triangle boundary - consider it inside
			if (LineContainsPoint(triPt1, triPt2, pt))
				return true;
			if (LineContainsPoint(triPt1, triPt3, pt))
				return true;
			if (LineContainsPoint(triPt2, triPt3, pt))
				return true;

			//the point is not on the boundary. It is inside the triangle is the line pt-p1 intersects segment p2-p3 (excluding points) ...
			IList ilist = (IList)Geom.IntersectLines((PointF)triPt1, pt, (PointF)triPt2, (PointF)triPt3);
			if (ilist.Count != 0)
				return false;

			//... and line pt-p2 intersects segment p1-p3 (excluding points)
			ilist = (IList)Geom.IntersectLines((PointF)triPt2, pt, (PointF)triPt1, (PointF)triPt3);
			if (ilist.Count != 0)
				return false;

			//... and line pt-p3 intersects segment p1-p2 (excluding points)
			ilist = (IList)Geom.IntersectLines((PointF)triPt3, pt, (PointF)triPt1, (PointF)triPt2);
			if (ilist.Count != 0)
				return false;

			return true;
		}

		/// <summary>
		/// Creates new rectangle with lesser X and Y, and greater Width and Height, that includes the given rectangle
		/// and given point (newx, newy).
		/// </summary>
		public static Rectangle Union(Rectangle r, int newx, int newy)
		{
			// The right and bottom edges are X+Width and Y+Height, so a point exactly on them adds
			// no size.
			int x1 = Math.Min(r.X, newx);
			int x2 = Math.Max(r.X+r.Width, newx);
			int y1 = Math.Min(r.Y, newy);
			int y2 = Math.Max(r.Y+r.Height, newy);
			return new Rectangle(x1, y1, x2-x1, y2-y1);
		}

		public static RectangleF Union(RectangleF r, PointF pt)
		{
			float x1 = Math.Min(r.X, pt.X);
			float x2 = Math.Max(r.X+r.Width, pt.X);
			float y1 = Math.Min(r.Y, pt.Y);
			float y2 = Math.Max(r.Y+r.Height, pt.Y);
			return new RectangleF(x1, y1, x2-x1, y2-y1);
		}

		public static Rectangle Union(Rectangle r, Point pt)
		{
			return Union(r, pt.X, pt.Y);
		}
		
		public static System.Drawing.Point convert(System.Drawing.PointF p)
		{
			return new System.Drawing.Point((int)p.X, (int)p.Y);
		}
		
		public static Rectangle convert(RectangleF r)
		{
			return new Rectangle((int)r.X, (int)r.Y,(int) r.Width, (int)r.Height);
		}
		
		public static Rectangle Union(Rectangle[] rects)
		{
			// rects must hold at least one element, or indexing throws.
			Rectangle rr = rects[0];
			for(int i = 1; i < rects.Length; i++)
				rr = Rectangle.Union(rr, rects[i]);

			return rr;
		}

		/// <summary>
		/// Determines the smallest rectangle that contains all of the specified points.
		/// </summary>
		/// <param name="pts">A list of Points</param>
		/// <returns>The smallest rectangle that contains all of the specified points.</returns>
		public static Rectangle Bounds(IList pts)
		{
			if (pts.Count == 0)
				return Rectangle.Empty;
			Point firstPoint = (Point) pts[0];
			int y1 = firstPoint.Y;
			int x1 = firstPoint.X;
			int y2 = firstPoint.Y;
			int x2 = firstPoint.X;
			for(int i = 1; i < pts.Count; i++)
			{
				firstPoint = (Point) pts[i];
				if (firstPoint.X < x1)
					x1 = firstPoint.X;
				if (firstPoint.X > x2)
					x2 = firstPoint.X;
				if (firstPoint.Y < y1)
					y1 = firstPoint.Y;
				if (firstPoint.Y > y2)
					y2 = firstPoint.Y;
			}
			// FromLTRB gives a width of x2-x1, so a single point yields a zero-size rectangle at
			// that point.
			return Rectangle.FromLTRB(x1, y1, x2, y2);
		}

		public static bool EllipseContainsPoint(Rectangle ellipseRect, Point pt)
		{
			if (!ellipseRect.Contains(pt))
				return false;

			Point centre = RectangleCenter(ellipseRect);
			// The semi-axes are Width/2 and Height/2, so dividing by Width² and multiplying by 4
			// gives (dx/a)².
			double part1 = (double)((pt.X - centre.X)*(pt.X - centre.X))/ellipseRect.Width/ellipseRect.Width*4;
			double part2 = (double)((pt.Y - centre.Y)*(pt.Y - centre.Y))/ellipseRect.Height/ellipseRect.Height*4;
			return part1 + part2 <= 1;
		}

		/// <summary>
		/// Generates points of a cross polygon
		/// </summary>
		public static PointF[] pointsOfCross(RectangleF rect, float lineWidth)
		{
			float width = rect.Width;
			float height = rect.Height;
			float linew = lineWidth;
			float cx = (rect.Left + rect.Right) / 2.0F;
			float cy = (rect.Top + rect.Bottom) / 2.0F;
			// Offsets are half the line width perpendicular to the diagonals. The ext values are
			// the same half width measured along the axes at the centre.
			float xmove = linew / 2.0F * height / (float)Math.Sqrt((double)(width * width + height * height));
			float ymove = linew / 2.0F * width / (float)Math.Sqrt((double)(width * width + height * height));
			float ext2h = linew / 2.0F * (float)Math.Sqrt((double)(width * width + height * height)) / height;
			float ext2w = linew / 2.0F * (float)Math.Sqrt((double)(width * width + height * height)) / width;
			return new PointF[] {
					new PointF(rect.Left + xmove, rect.Top - ymove),
					new PointF(cx, cy-ext2w),
					new PointF(rect.Right - xmove, rect.Top - ymove),
					new PointF(rect.Right + xmove, rect.Top + ymove),
					new PointF(cx+ext2h, cy),
					new PointF(rect.Right + xmove, rect.Bottom - ymove),
					new PointF(rect.Right-xmove, rect.Bottom + ymove),
					new PointF(cx, cy+ext2w),
					new PointF(rect.Left + xmove, rect.Bottom + ymove),
					new PointF(rect.Left-xmove, rect.Bottom - ymove),
					new PointF(cx-ext2h, cy),
					new PointF(rect.Left-xmove, rect.Top+ymove)
			};
		}

		public static float distance(PointF pt1, PointF pt2)
		{
			return (float)Math.Sqrt((pt1.X-pt2.X)*(pt1.X-pt2.X) + (pt1.Y-pt2.Y)*(pt1.Y-pt2.Y));
		}

		public static PointF[] pointsByDistances(PointF point1, float distanceToPoint1, PointF point2, float distanceToPoint2)
		{
			float d = distance(point1, point2);
			// No points are returned when the circles are too far apart, one lies inside the other, or they share a centre.
			if (d > distanceToPoint1 + distanceToPoint2 || d < Math.Abs(distanceToPoint1 - distanceToPoint2) || point1.Equals(point2))
				return new PointF[0];
			float D1 = distanceToPoint1 * distanceToPoint1;
			float D2 = distanceToPoint2 * distanceToPoint2;
			float R = d*d;
			float x1 = point1.X;
			float x2 = point2.X;
			float y1 = point1.Y;
			float y2 = point2.Y;
			float N11 = x1-x2;
			float N1 = y1-y2;
			// Subtracting the two circle equations leaves the line N11*x + N1*y = N2. The
			// quadratic then solves along it, using whichever coordinate can be divided out.
			float N2 = (D2-D1+x1*x1-x2*x2+y1*y1-y2*y2)/2;
			if (N11 != 0)
			{
				//Quadratic equation
				float a = R;
				float b = -N2*N1+N1*N11*x1-N11*N11*y1;
				float c = N2*N2-2*N2*N11*x1+N11*N11*(x1*x1+y1*y1-D1);

				//Solving the quadratic equation
				float y01 = (-b + (float)Math.Sqrt(b*b-a*c))/a;
				float y02 = (-b - (float)Math.Sqrt(b*b-a*c))/a;
				float x01 = (N2-N1*y01)/N11;
				float x02 = (N2-N1*y02)/N11;
				return new PointF[] { new PointF(x01, y01), new PointF(x02, y02) };
			}
			else
			{
				//Quadratic equation
				float a = R;
				float b = -N2*N11+N11*N1*y1-N1*N1*x1;
				float c = N2*N2-2*N2*N1*y1+N1*N1*(x1*x1+y1*y1-D1);
				//Solving the quadratic equation
				float x01 = (-b + (float)Math.Sqrt(b*b-a*c))/a;
				float x02 = (-b - (float)Math.Sqrt(b*b-a*c))/a;
				float y01 = (N2-N11*x01)/N1;
				float y02 = (N2-N11*x02)/N1;
				return new PointF[] { new PointF(x01, y01), new PointF(x02, y02) };
			}
		}

		public static PointF makePoint(int x, int y)
		{
			return new PointF((float)x, (float)y);
		}

		public static PointF makePoint(Point pt)
		{
			return new PointF((float)pt.X, (float)pt.Y);
		}

		public static Point makePoint(PointF pt)
		{
			return new Point((int)pt.X, (int)pt.Y);
		}

		public static PointF getPointOnSegment(PointF one, PointF two, float distanceToOne)
		{
			// The step is distanceToOne units along the unit direction. When one equals two the
			// length is zero and the division gives NaN.
			double x = one.X + distanceToOne * (two.X-one.X)/Math.Sqrt(Math.Pow(two.X-one.X, 2)+Math.Pow(two.Y-one.Y, 2));
			double y = one.Y +  distanceToOne * (two.Y-one.Y)/Math.Sqrt(Math.Pow(two.X-one.X, 2)+Math.Pow(two.Y-one.Y, 2));
			return new PointF((float)x, (float)y);
		}
	}
}
