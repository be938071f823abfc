/*
 * Infinite line through two integer points, evaluated in the general form A*x + B*y + C = 0, where
 * A = y1 - y2, B = x2 - x1 and C = x1*y2 - x2*y1. Each query recomputes the coefficients from the
 * current points, so changing a point changes every later result. Point.Empty, which is (0,0),
 * marks an unset point or a missing result. Intersections are computed in doubles and truncated to
 * int.
 */
namespace com.tormera.modules.nlayout.geometry
{
	
	using System;
	
	using Point = System.Drawing.Point;
	
	public class PlaneLine
	{
		/// <summary>
		/// Both points must be set and distinct; otherwise A = B = 0 and the line has no direction.
		/// </summary>
		virtual public bool Valid
		{
			get
			{
				return !myFirstPoint.IsEmpty && !mySecondPoint.IsEmpty && !myFirstPoint.Equals(mySecondPoint);
			}
			
		}
		virtual public Point FirstGeneratrixPoint
		{
			get
			{
				return myFirstPoint;
			}
			
			set
			{
				myFirstPoint = value;
			}
		}
		virtual public Point SecondGeneratrixPoint
		{
			get
			{
				return mySecondPoint;
			}
			
			set
			{
				mySecondPoint = value;
			}
		}
		
		/// <summary>
		/// B is 0 exactly when both points share an x, so the line is vertical. Horizontal likewise
		/// tests whether A is 0.
		/// </summary>
		virtual public bool Vertical
		{
			get
			{
                return (getYCoeff() == 0);
			}
		}
		virtual public bool Horizontal
		{
			get
			{
                return (getXCoeff() == 0);
			}
		}
		private Point myFirstPoint;
		private Point mySecondPoint;
		
		public PlaneLine():this(Point.Empty, Point.Empty)
		{
		}
		
		public PlaneLine(Point p1, Point p2)
		{
			myFirstPoint = p1;
			mySecondPoint = p2;
		}
		
		public PlaneLine(PlaneSegment planeSegment)
		{
			myFirstPoint = planeSegment.StartPoint;
			mySecondPoint = planeSegment.EndPoint;
		}
		
		public virtual void  setGeneratrixPoints(Point first, Point second)
		{
			myFirstPoint = first;
			mySecondPoint = second;
		}
		
		/// <summary>
		/// Example for the points (1,2) and (4,6): A = -4, B = 3, C = 1*6 - 4*2 = -2. Checking
		/// (4,6) gives -16 + 18 - 2 = 0.
		/// </summary>
		public virtual int getXCoeff()
		{
			return getXCoeff(myFirstPoint, mySecondPoint);
		}
		
		public virtual int getYCoeff()
		{
			return getYCoeff(myFirstPoint, mySecondPoint);
		}
		
		public virtual int getFreeTerm()
		{
			return getFreeTerm(myFirstPoint, mySecondPoint);
		}
		
		private static int getXCoeff(Point p1, Point p2)
		{
            //переменные X и Y в системе координат с левым верхним углом (начало-угол электронного документа) 
            //поэтому вычитание именно такое
            return p1.Y - p2.Y;
		}
		
		private static int getYCoeff(Point p1, Point p2)
		{
            return p2.X - p1.X;
		}
		
		private static int getFreeTerm(Point p1, Point p2)
		{
			return p1.X * p2.Y - p2.X * p1.Y;
		}
		
		/// <summary>
		/// cosPHY and sinPHY are A and B scaled to unit length, the components of the line's unit
		/// normal. For the example line they are -0.8 and 0.6. When the points coincide the divisor
		/// is 0 and the result is NaN.
		/// </summary>
		public virtual double cosPHY()
		{
			int xCoeff = getXCoeff();
			int yCoeff = getYCoeff();
			
			return xCoeff / System.Math.Sqrt(xCoeff * xCoeff + yCoeff * yCoeff);
		}
		
		public virtual double sinPHY()
		{
			int xCoeff = getXCoeff();
			int yCoeff = getYCoeff();
			
			return yCoeff / System.Math.Sqrt(xCoeff * xCoeff + yCoeff * yCoeff);
		}
		
		/// <summary>
		/// Ratio B / A of the normal's components, which is -0.75 for the example line. When A is 0
		/// (a horizontal line) the result is infinity with the sign of sin; ctgPHY mirrors this
		/// with A / B.
		/// </summary>
		public virtual double tgPHY()
		{
			double cos = cosPHY();
			double sin = sinPHY();
			if (cos == 0)
			{
				if (sin < 0)
				{
					return System.Double.NegativeInfinity;
				}
			    return System.Double.PositiveInfinity;
			}
			return sin / cos;
		}

		public virtual double ctgPHY()
		{
			double cos = cosPHY();
			double sin = sinPHY();
			if (sin == 0)
			{
				if (cos < 0)
				{
					return System.Double.NegativeInfinity;
				}
			    return System.Double.PositiveInfinity;
			}
			return cos / sin;
		}
		
		/// <summary>
		/// Appends where the line crosses each side of the rectangle, in the order left, right,
		/// top, bottom. A side parallel to the line adds nothing. A crossing exactly at a corner
		/// lies in the span of two sides and is appended once for each.
		/// </summary>
		public virtual void  getIntersectionsWithRect(System.Drawing.Rectangle rect, System.Collections.IList intersections)
		{
			if (rect.IsEmpty || intersections == null)
			{
				return ;
			}
			Point intersectionPoint = getIntersectionWithRectSide(rect.X, true);
			// The crossing counts only if its y lies within the side's span, ends included. A
			// crossing at (0,0) looks the same as Empty and is skipped.
			if (!intersectionPoint.IsEmpty && intersectionPoint.Y >= rect.Y && intersectionPoint.Y <= rect.Y + rect.Height)
			{
				intersections.Add(intersectionPoint);
			}
			
			intersectionPoint = getIntersectionWithRectSide(rect.X + rect.Width, true);
			if (!intersectionPoint.IsEmpty && intersectionPoint.Y >= rect.Y && intersectionPoint.Y <= rect.Y + rect.Height)
			{
				intersections.Add(intersectionPoint);
			}
			
			intersectionPoint = getIntersectionWithRectSide(rect.Y, false);
			if (!intersectionPoint.IsEmpty && intersectionPoint.X >= rect.X && intersectionPoint.X <= rect.X + rect.Width)
			{
				intersections.Add(intersectionPoint);
			}
			
			intersectionPoint = getIntersectionWithRectSide(rect.Y + rect.Height, false);
			if (!intersectionPoint.IsEmpty && intersectionPoint.X >= rect.X && intersectionPoint.X <= rect.X + rect.Width)
			{
				intersections.Add(intersectionPoint);
			}
		}
		
		/// <summary>
		/// True if a crossing with a rectangle side lies between startBound and endBound; each side
		/// is checked in turn until one such crossing is found.
		/// </summary>
		public virtual bool intersectsWithRect(System.Drawing.Rectangle rect, Point startBound, Point endBound)
		{
			if (rect.IsEmpty)
			{
				return false;
			}
			
			Point intersectionPoint = getIntersectionWithRectSide(rect.X, true);
			if (!intersectionPoint.IsEmpty && intersectionPoint.Y >= rect.Y && intersectionPoint.Y <= rect.Y + rect.Height && PlaneSegment.generatedLinePointBelongsSegment(intersectionPoint, startBound, endBound))
			{
				return true;
			}
			
			intersectionPoint = getIntersectionWithRectSide(rect.X + rect.Width, true);
			if (!intersectionPoint.IsEmpty && intersectionPoint.Y >= rect.Y && intersectionPoint.Y <= rect.Y + rect.Height && PlaneSegment.generatedLinePointBelongsSegment(intersectionPoint, startBound, endBound))
			{
				return true;
			}
			
			intersectionPoint = getIntersectionWithRectSide(rect.Y, false);
			if (!intersectionPoint.IsEmpty && intersectionPoint.X >= rect.X && intersectionPoint.X <= rect.X + rect.Width && PlaneSegment.generatedLinePointBelongsSegment(intersectionPoint, startBound, endBound))
			{
				return true;
			}
			
			intersectionPoint = getIntersectionWithRectSide(rect.Y + rect.Height, false);
			if (!intersectionPoint.IsEmpty && intersectionPoint.X >= rect.X && intersectionPoint.X <= rect.X + rect.Width && PlaneSegment.generatedLinePointBelongsSegment(intersectionPoint, startBound, endBound))
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// When coordinateArea is true the side is the vertical line x = coordValue, solved as y =
		/// (A*x + C) / -B. When it is false the side is the horizontal line y = coordValue, solved
		/// as x = (B*y + C) / -A. A zero divisor means the line is parallel to the side. For
		/// example, with A = -4, B = 3, C = -2 and x = 10, y = -42 / -3 = 14. The integer division
		/// truncates.
		/// </summary>
		private Point getIntersectionWithRectSide(int coordValue, bool coordinateArea)
		{
			double coeffValue;
			if (coordinateArea)
			{
				coeffValue = getYCoeff();
				if (coeffValue == 0)
				{
					return Point.Empty;
				}
				return new Point(coordValue, (getXCoeff() * coordValue + getFreeTerm()) / (- 1 * (int) coeffValue));
			}
			coeffValue = getXCoeff();
			if (coeffValue == 0)
			{
				return Point.Empty;
			}
			return new Point((getYCoeff() * coordValue + getFreeTerm()) / (- 1 * (int) coeffValue), coordValue);
		}
		
		public virtual Point getIntersection(PlaneLine line)
		{
			if (!Valid || line == null || !line.Valid)
			{
				return Point.Empty;
			}
			return getIntersection(line.getXCoeff(), line.getYCoeff(), line.getFreeTerm());
		}
		
		public virtual Point getIntersection(double lineXCoeff, double lineYCoeff, double lineFreeTerm)
		{
			return getIntersection(getXCoeff(), getYCoeff(), getFreeTerm(), lineXCoeff, lineYCoeff, lineFreeTerm);
		}
		
		public static Point getIntersection(Point f1, Point f2, Point s1, Point s2)
		{
			if (f1.IsEmpty || f2.IsEmpty || s1.IsEmpty || s2.IsEmpty || f1.Equals(f2) || s1.Equals(s2))
			{
				return Point.Empty;
			}
			return getIntersection(getXCoeff(f1, f2), getYCoeff(f1, f2), getFreeTerm(f1, f2), getXCoeff(s1, s2), getYCoeff(s1, s2), getFreeTerm(s1, s2));
		}
		
		/// <summary>
		/// Uses Cramer's rule; det = 0 means the lines are parallel or identical. For the example
		/// line (-4, 3, -2) and the line through (1,10) and (5,10), which is (0, 4, -40): det =
		/// -16, x = -112 / -16 = 7 and y = -160 / -16 = 10.
		/// </summary>
		private static Point getIntersection(double fXC, double fYC, double fFT, double sXC, double sYC, double sFT)
		{
			double det = fXC * sYC - sXC * fYC;
			if (det == 0)
			{
				return Point.Empty;
			}
			return new Point((int) ((sFT * fYC - fFT * sYC) / det), (int) ((fFT * sXC - sFT * fXC) / det));
		}
		
		public virtual bool pointBelongToLine(Point point)
		{
			return pointBelongToLine(point, 0);
		}

		/// <summary>
		/// True when the perpendicular distance is within epsilon; with epsilon 0 the point must
		/// lie exactly on the line. An invalid line gives an infinite distance, so the result is
		/// false.
		/// </summary>
		public virtual bool pointBelongToLine(Point point, int epsilon)
		{
			if (point.IsEmpty)
			{
				return false;
			}
			return (System.Math.Abs(getNormalizedValue(point)) <= epsilon);
		}
		
		/// <summary>
		/// Unnormalized A*x + B*y + C. It is zero on the line, and its sign tells which side the
		/// point is on.
		/// </summary>
		public virtual double getValue(Point point)
		{
			if (point.IsEmpty)
			{
				return System.Double.PositiveInfinity;
			}
			return getXCoeff() * point.X + getYCoeff() * point.Y + getFreeTerm();
		}
		
		/// <summary>
		/// Shifts both points by anchor minus the first point, so the result keeps the direction
		/// and passes through anchor. For example, (1,2)-(4,6) with anchor (3,3) becomes
		/// (3,3)-(6,7).
		/// </summary>
		public virtual PlaneLine getParallelLineTo(Point anchor, PlaneLine storage)
		{
			if (!Valid || anchor.IsEmpty)
			{
				return null;
			}
            
			int dx = anchor.X - myFirstPoint.X;
			int dy = anchor.Y - myFirstPoint.Y;
			Point to = new Point(mySecondPoint.X + dx, mySecondPoint.Y + dy);
			if (storage == null)
			{
				storage = new PlaneLine(anchor, to);
			}
			else
			{
				storage.setGeneratrixPoints(anchor, to);
			}
            
			return storage;
		}
		
		public virtual PlaneLine getOrthogonalLineTo(Point anchor, PlaneLine storage)
		{
			return getOrthogonalLineTo(myFirstPoint, mySecondPoint, anchor, storage);
		}
		
		/// <summary>
		/// Rotates the guide direction d = guideEnd - guideStart to (d.y, -d.x) and builds the line
		/// from anchor + (d.y, -d.x) to anchor. For guide (1,2)-(4,6) and anchor (10,10), d = (3,4)
		/// and the result is (14,7)-(10,10).
		/// </summary>
		public static PlaneLine getOrthogonalLineTo(Point guideStart, Point guideEnd, Point anchor, PlaneLine storage)
		{
			if (anchor.IsEmpty || guideStart.IsEmpty || guideEnd.IsEmpty || guideStart.Equals(guideEnd))
			{
				return null;
			}
            
			Point gd = guideEnd;
			Point opposite = new Point(guideEnd.Y - guideStart.Y + guideEnd.X, guideStart.X - guideEnd.X + guideEnd.Y);
			
			int dx = anchor.X - gd.X;
			int dy = anchor.Y - gd.Y;
			
			opposite.Offset(dx, dy);
			
			Point op = new Point(anchor.X, anchor.Y);
			
			if (storage == null)
			{
				storage = new PlaneLine(opposite, op);
			}
			else
			{
				storage.setGeneratrixPoints(opposite, op);
			}
			
			return storage;
		}
		
		/// <summary>
		/// Signed Euclidean distance to the line. For the point (5,2) and the example line it is
		/// (-20 + 6 - 2) / 5 = -3.2.
		/// </summary>
		public virtual double getNormalizedValue(Point point)
		{
			if (point.IsEmpty || !Valid)
			{
				return System.Double.PositiveInfinity;
			}
			
			double xCoeff = getXCoeff();
			double yCoeff = getYCoeff();
			
			return getValue(point) / System.Math.Sqrt(xCoeff * xCoeff + yCoeff * yCoeff);
		}
		
		public  override bool Equals(System.Object obj)
		{
			if (obj == null || !(obj is PlaneLine))
			{
				return false;
			}
			PlaneLine other = (PlaneLine) obj;
			
			if (!other.Valid || !Valid)
			{
				return false;
			}
			
			double thisXCoeff = getXCoeff();
			double thisYCoeff = getYCoeff();
			double thisFreeTerm = getFreeTerm();
			
			double otherXCoeff = other.getXCoeff();
			double otherYCoeff = other.getYCoeff();
			double otherFreeTerm = other.getFreeTerm();
			// Lines are equal when their coefficient triples are proportional within 0.005, so a
			// reversed pair such as (4,6)-(1,2), giving (4, -3, 2), matches at ratio -1. The ratio
			// is taken from A, or from B when the other line's A is 0. An invalid line equals
			// nothing, not even itself.
			double standartRatio;
			if (otherXCoeff != 0)
			{
				standartRatio = thisXCoeff / otherXCoeff;
			}
			else
			{
				standartRatio = thisYCoeff / otherYCoeff;
			}
			
			return rationIsKeptUtil(thisXCoeff, otherXCoeff, standartRatio) && rationIsKeptUtil(thisYCoeff, otherYCoeff, standartRatio) && rationIsKeptUtil(thisFreeTerm, otherFreeTerm, standartRatio);
		}
		
		/// <summary>
		/// A near-zero second coefficient cannot be divided by, so the first must also be near
		/// zero.
		/// </summary>
		private bool rationIsKeptUtil(double firstParam, double secondParam, double standartRatio)
		{
			double INEQUALITY_LOWER_BOUND = 0.005;
			if (System.Math.Abs(secondParam) >= INEQUALITY_LOWER_BOUND)
			{
				return System.Math.Abs(firstParam / secondParam - standartRatio) < INEQUALITY_LOWER_BOUND;
			}
			return System.Math.Abs(firstParam) < INEQUALITY_LOWER_BOUND;
		}
		
		public override System.String ToString()
		{
			return "p1=" + (!myFirstPoint.IsEmpty?"(" + myFirstPoint.X + "," + myFirstPoint.Y + ")":"nl") + ",p2=" + (!mySecondPoint.IsEmpty?"(" + mySecondPoint.X + "," + mySecondPoint.Y + ")":"nl") + ";coeffs=(" + getXCoeff() + "," + getYCoeff() + "," + getFreeTerm() + ")";
		}
		
		public override int GetHashCode()
		{
			// Equals compares coefficients with a tolerance, so every line shares one hash value.
			return 0;
		}
	}
}
