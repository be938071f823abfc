/*
 * Finite segment between two integer points, with tests for point membership, crossing, rectangle
 * overlap and nearest point. Membership and crossing combine a PlaneLine test on the supporting
 * line with a bounding-box check. Point.Empty marks an unset endpoint or a missing result. Main
 * prints closest-point results for four sample segments to standard error.
 */
namespace com.tormera.modules.nlayout.geometry
{
	
	using System;
	using Point = System.Drawing.Point;

	public class PlaneSegment
	{
		virtual public Point StartPoint
		{
			get
			{
				return myStartPoint;
			}

			set
			{
				myStartPoint = value;
			}
		}
		virtual public Point EndPoint
		{
			get
			{
				return myEndPoint;
			}

			set
			{
				myEndPoint = value;
			}
		}
		/// <summary>
		/// Zero length means both endpoints are equal; such a segment can still be Valid and is
		/// then both Horizontal and Vertical.
		/// </summary>
		virtual public bool Inane
		{
			get
			{
				return myStartPoint.Equals(myEndPoint);
			}
		}
		virtual public bool Valid
		{
			get
			{
				return !myStartPoint.IsEmpty && !myEndPoint.IsEmpty;
			}
		}
		
		virtual public bool Horizontal
		{
			get
			{
				return Valid && myStartPoint.Y == myEndPoint.Y;
			}
		}
		virtual public bool Vertical
		{
			get
			{
				return Valid && myStartPoint.X == myEndPoint.X;
			}
		}
		
		private Point myStartPoint = Point.Empty;
		private Point myEndPoint = Point.Empty;
		
		public PlaneSegment()
		{
		}
		
		public PlaneSegment(Point startPoint, Point endPoint)
		{
			myStartPoint = startPoint;
			myEndPoint = endPoint;
		}
		
		public PlaneSegment(PlaneSegment otherSegment)
		{
			if (otherSegment == null)
			{
				return ;
			}
			myStartPoint = otherSegment.StartPoint;
			myEndPoint = otherSegment.EndPoint;
		}
		
		public PlaneSegment(Point onlyPoint)
		{
			myStartPoint = onlyPoint;
			myEndPoint = onlyPoint;
		}
		
		public virtual void  setBoundPoints(Point start, Point end)
		{
			myStartPoint = start;
			myEndPoint = end;
		}
		
		/// <summary>
		/// The point must lie within proximity of the supporting line and inside the endpoints'
		/// box, which gets no slack. Coinciding endpoints give an invalid line, so the result is
		/// false.
		/// </summary>
		public static bool pointBelongsToSegment(Point firstSegmentPoint, Point secondSegmentPoint, Point point, int proximity)
		{
			if (firstSegmentPoint.IsEmpty || secondSegmentPoint.IsEmpty || point.IsEmpty)
			{
				return false;
			}
			PlaneLine line = new PlaneLine();
			line.setGeneratrixPoints(firstSegmentPoint, secondSegmentPoint);
			return line.pointBelongToLine(point, proximity) && LineSegment.segmentContainsPoint(firstSegmentPoint.X, secondSegmentPoint.X, point.X) && LineSegment.segmentContainsPoint(firstSegmentPoint.Y, secondSegmentPoint.Y, point.Y);
		}
		
		/// <summary>
		/// Intersects the supporting lines, then keeps the point only if it lies in both segments'
		/// boxes. Parallel or collinear segments return Empty even when they overlap.
		/// </summary>
		public static Point getIntersection(PlaneSegment first, PlaneSegment second)
		{
			if (first == null || !first.Valid || second == null || !second.Valid)
			{
				return Point.Empty;
			}
			Point intersection = PlaneLine.getIntersection(first.StartPoint, first.EndPoint, second.StartPoint, second.EndPoint);
			if (intersection.IsEmpty)
			{
                return Point.Empty;
			}
			if (!generatedLinePointBelongsSegment(intersection, first.StartPoint, first.EndPoint) || !generatedLinePointBelongsSegment(intersection, second.StartPoint, second.EndPoint))
			{
				return Point.Empty;
			}
			return intersection;
		}
		
		/// <summary>
		/// Box test only; it is sufficient when the point is already known to lie on the line
		/// through start and end.
		/// </summary>
		internal static bool generatedLinePointBelongsSegment(Point point, Point start, Point end)
        {
            return point.X >= System.Math.Min(start.X, end.X) && point.X <= System.Math.Max(start.X, end.X) && point.Y >= System.Math.Min(start.Y, end.Y) && point.Y <= System.Math.Max(start.Y, end.Y);
        }
		
		/// <summary>
		/// Checks in order: a zero-length segment counts if its point is inside; either endpoint
		/// inside is enough; otherwise the line must cross a side at a point within the segment's
		/// box.
		/// </summary>
		public static bool intersecrsWithRect(System.Drawing.Rectangle rect, Point startPoint, Point endPoint)
		{
			if (rect.IsEmpty || startPoint.IsEmpty || endPoint.IsEmpty)
			{
				return false;
			}

            bool startInsideRect = rect.Contains(startPoint);

            if (startPoint.Equals(endPoint))
			{
				return startInsideRect;
			}
			
			bool endInsideRect = rect.Contains(endPoint);
			
			if (startInsideRect || endInsideRect)
			{
				return true;
			}
			
			PlaneLine line = new PlaneLine();
			line.setGeneratrixPoints(startPoint, endPoint);
			bool result = line.intersectsWithRect(rect, startPoint, endPoint);
			
			return result;
		}
		
		/// <summary>
		/// Returns the distance from guidePoint to the segment and writes the nearest segment point
		/// into closestPoint. If the guide is empty or the segment is invalid, it returns MaxValue
		/// and leaves closestPoint unchanged.
		/// </summary>
		public virtual double calculateClosestPointOnSegment(Point guidePoint, ref Point closestPoint)
		{
			double distance = System.Double.MaxValue;
			
			if (guidePoint.IsEmpty || !Valid)
			{
				return distance;
			}
			
			Point a = new Point(myEndPoint.X - myStartPoint.X, myEndPoint.Y - myStartPoint.Y);
			Point b = new Point(guidePoint.X - myStartPoint.X, guidePoint.Y - myStartPoint.Y);
			Point c = new Point(guidePoint.X - myEndPoint.X, guidePoint.Y - myEndPoint.Y);
			
			double ab = GraphicalUtil.scalarProduct(a, b);
			double ac = GraphicalUtil.scalarProduct(a, c);
			
			// a·b <= 0 together with a·c < 0 puts the guide before the start. a·b > 0 together
			// with a·c >= 0 puts it past the end.
			if (ab <= 0 && ac < 0)
			{
				closestPoint.X = myStartPoint.X;
				closestPoint.Y = myStartPoint.Y;
				return GraphicalUtil.distance(guidePoint, myStartPoint);
			}
			
			if (ab > 0 && ac >= 0)
			{
				closestPoint.X = myEndPoint.X;
				closestPoint.Y = myEndPoint.Y;
				return GraphicalUtil.distance(guidePoint, myEndPoint);
			}
			
			PlaneLine line = new PlaneLine();
			line.setGeneratrixPoints(myStartPoint, myEndPoint);
			
			// The perpendicular through the guide is a·(P - guide) = 0. Example: for segment
			// (2,2)-(10,2) and guide (5,7), a = (8,0), a·b = 24 and a·c = -40. The foot is (5,2)
			// and the distance is 40 / 8 = 5.
			double xCoeff = - a.X;
			double yCoeff = - a.Y;
			double freeTerm = GraphicalUtil.scalarProduct(a, guidePoint);
			
			Point intersectionPoint = line.getIntersection(xCoeff, yCoeff, freeTerm);
			
			// A zero-length segment has A = B = 0, so det is 0 and the start point is used.
			if (intersectionPoint.IsEmpty)
			{
				closestPoint.X = myStartPoint.X;
				closestPoint.Y = myStartPoint.Y;
				return GraphicalUtil.distance(guidePoint, myStartPoint);
			}
			
			closestPoint.X = intersectionPoint.X;
			closestPoint.Y = intersectionPoint.Y;
			// This is the distance to the line itself, not to the truncated integer foot point.
			return System.Math.Abs(line.getNormalizedValue(guidePoint));
		}
		
		public override System.String ToString()
		{
			return "PalneSegment:[\n\tstart = " + myStartPoint + "\n\tend = " + myEndPoint + "]\n";
		}
		
		[STAThread]
		public static void  Main(System.String[] s)
		{
			Point s1 = new Point(190, 330);
            Point e1 = new Point(130, 480);
			PlaneSegment seg1 = new PlaneSegment(s1, e1);
			
			System.Drawing.Point s2 = new Point(230, 242);
			System.Drawing.Point e2 = new Point(190, 330);
			System.Drawing.Point s3 = new Point(130, 480);
			System.Drawing.Point e3 = new Point(290, 470);
			System.Drawing.Point s4 = new Point(290, 470);
			System.Drawing.Point e4 = new Point(500, 402);
			
			PlaneSegment seg2 = new PlaneSegment(s2, e2);
			PlaneSegment seg3 = new PlaneSegment(s3, e3);
			PlaneSegment seg4 = new PlaneSegment(s4, e4);
			
			Point guide = new Point(530, 550);
			Point closest = Point.Empty;
			
			double dist;
			dist = seg1.calculateClosestPointOnSegment(guide, ref closest);
			System.Console.Error.WriteLine("\tclosest = " + closest + ", \t dist = " + dist);
			dist = seg2.calculateClosestPointOnSegment(guide, ref closest);
			System.Console.Error.WriteLine("\tclosest = " + closest + ", \t dist = " + dist);
			dist = seg3.calculateClosestPointOnSegment(guide, ref closest);
			System.Console.Error.WriteLine("\tclosest = " + closest + ", \t dist = " + dist);
			dist = seg4.calculateClosestPointOnSegment(guide, ref closest);
			System.Console.Error.WriteLine("\tclosest = " + closest + ", \t dist = " + dist);
		}
	}
}
