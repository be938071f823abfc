/*
 * One-dimensional interval [min, max]. The setters and setBounds keep min no greater than max by
 * swapping values. The static helpers accept raw bounds in either order and normalize them first.
 * Distances are signed: negative when the other value or segment lies below the interval, positive
 * when above, and zero when touching or overlapping. The intersection helpers can write into a
 * caller-supplied storage segment instead of allocating a new one.
 */
namespace com.tormera.modules.nlayout.geometry
{
	using System;
	
	public class LineSegment
	{
		private double myMin;
		private double myMax;
		
		public LineSegment()
		{
		}
		
		public LineSegment(double min, double max)
		{
			setBounds(min, max);
		}
		
		public LineSegment(LineSegment otherSegment)
		{
			myMin = otherSegment.Min;
			myMax = otherSegment.Max;
		}
		
		public LineSegment(double onlyPoint)
		{
			myMin = onlyPoint;
			myMax = onlyPoint;
		}
		
		/// <summary>
		/// Bounds given in reverse order are swapped, so setBounds(5, 2) stores [2, 5].
		/// </summary>
		public virtual void  setBounds(double min, double max)
		{
			if (min > max)
			{
				myMin = max;
				myMax = min;
				return ;
			}
			myMin = min;
			myMax = max;
		}
		
		public virtual LineSegment Copy
		{
			get
			{
				return new LineSegment(myMin, myMax);
			}
			
		}
		public virtual double Min
		{
			
			get
			{
				return myMin;
			}
			
			// Raising Min above Max turns the old Max into the new Min: [2, 5] with Min = 7
			// becomes [5, 7].
			set
			{
				if (value > myMax)
				{
					myMin = myMax;
					myMax = value;
					return ;
				}
				myMin = value;
			}
			
		}
		
		public virtual double Max
		{
			get
			{
				return myMax;
			}
			
			// Mirrors the Min setter: [2, 5] with Max = 1 becomes [1, 2].
			set
			{
				if (value < myMin)
				{
					myMax = myMin;
					myMin = value;
					return ;
				}
				myMax = value;
			}
			
		}
		public virtual double Center
		{
			
			get
			{
				return (myMax + myMin) / 2;
			}
			
		}
		
		public virtual double Length
		{
			
			get
			{
				return myMax - myMin;
			}
			
		}
		
		public virtual double getDistance(double point)
		{
			return getDistance(myMin, myMax, point);
		}
		
		/// <summary>
		/// Signed distance from the point to [min, max]. For [2, 5], point 0 gives -2, point 8
		/// gives 3 and point 4 gives 0.
		/// </summary>
		public static double getDistance(double min, double max, double point)
		{
			if (min > max)
			{
				double tmp = min;
				min = max;
				max = tmp;
			}
			if (point < min)
			{
				return point - min;
			}
			else if (point > max)
			{
				return point - max;
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Signed gap between the two segments, zero when they touch or overlap. For this [2, 5],
		/// [7, 9] gives 2 and [-3, 0] gives -2.
		/// </summary>
		public virtual double getDistance(LineSegment anotherSegment)
		{
			if (intersects(anotherSegment))
			{
				return 0;
			}
			if (anotherSegment.Max < myMin)
			{
				return anotherSegment.Max - myMin;
			}
			return anotherSegment.Min - myMax;
		}
		
		public virtual bool segmentContainsPoint(double point)
		{
			return point >= myMin && point <= myMax;
		}
		
		public static bool segmentContainsPoint(double min, double max, double point)
		{
			if (min > max)
			{
				double tmp = max;
				max = min;
				min = tmp;
			}
			return point >= min && point <= max;
		}
		
		public virtual bool intersects(LineSegment anotherSegment)
		{
			if (anotherSegment == null)
			{
				return false;
			}
			return intersect(myMin, myMax, anotherSegment.Min, anotherSegment.Max);
		}
		
		public static bool intersect(double firstMin, double firstMax, double secondMin, double secondMax)
		{
			double tmp;
			if (firstMin > firstMax)
			{
				tmp = firstMin;
				firstMin = firstMax;
				firstMax = tmp;
			}
			if (secondMin > secondMax)
			{
				tmp = secondMin;
				secondMin = secondMax;
				secondMax = tmp;
			}
			
			double leftBound = System.Math.Max(firstMin, secondMin);
			double rightBound = System.Math.Min(firstMax, secondMax);
			
			// Shared endpoints count as an intersection: [0, 3] and [3, 6] give leftBound 3 and
			// rightBound 3, so the test passes.
			return leftBound <= rightBound;
		}
		
		/// <summary>
		/// Overlap length, clamped to 0 for disjoint intervals. For [0, 4] and [3, 10] it is min(4,
		/// 10) - max(0, 3) = 1.
		/// </summary>
		public static double getIntersectionAmount(double min1, double max1, double min2, double max2)
		{
			double tmp;
			if (min1 > max1)
			{
				tmp = min1;
				min1 = max1;
				max1 = tmp;
			}
			if (min2 > max2)
			{
				tmp = min2;
				min2 = max2;
				max2 = tmp;
			}
			
			double leftBound = System.Math.Max(min1, min2);
			double rightBound = System.Math.Min(max1, max2);
			
			return System.Math.Max(0, rightBound - leftBound);
		}
		
		/// <summary>
		/// Returns null when the intervals are disjoint. Otherwise it fills storage if one is
		/// given, or a new segment, with the overlap, so [0, 4] and [3, 10] yield [3, 4].
		/// </summary>
		public static LineSegment getIntersectionTo(double firstMin, double firstMax, double secondMin, double secondMax, LineSegment storage)
		{
			double tmp;
			if (firstMin > firstMax)
			{
				tmp = firstMin;
				firstMin = firstMax;
				firstMax = tmp;
			}
			if (secondMin > secondMax)
			{
				tmp = secondMin;
				secondMin = secondMax;
				secondMax = tmp;
			}
			
			double leftBound = System.Math.Max(firstMin, secondMin);
			double rightBound = System.Math.Min(firstMax, secondMax);
			if (leftBound > rightBound)
			{
				return null;
			}
			if (storage == null)
			{
				storage = new LineSegment(leftBound, rightBound);
			}
			else
			{
				storage.setBounds(leftBound, rightBound);
			}
			return storage;
		}
		/// <summary>
		/// Skips the swap used by the raw overload, relying on LineSegment instances already
		/// keeping Min &lt;= Max.
		/// </summary>
		public static LineSegment getIntersectionTo(LineSegment first, LineSegment second, LineSegment storage)
		{
			if (first == null || second == null)
			{
				return null;
			}
			
			double leftBound = System.Math.Max(first.Min, second.Min);
			double rightBound = System.Math.Min(first.Max, second.Max);
			if (leftBound > rightBound)
			{
				return null;
			}
			if (storage == null)
			{
				storage = new LineSegment(leftBound, rightBound);
			}
			else
			{
				storage.setBounds(leftBound, rightBound);
			}
			return storage;
		}
		
		public override System.String ToString()
		{
			return "LineSegment:[min = " + myMin + ",  max = " + myMax + "].";
		}
		
		public  override bool Equals(System.Object obj)
		{
			if (!(obj is LineSegment))
			{
				return false;
			}
			// Bounds are compared exactly, with no tolerance.
			return ((LineSegment) obj).Min == myMin && ((LineSegment) obj).Max == myMax;
		}
		
		/// <summary>
		/// Hashes the bounds, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			// Adding 0.0 turns -0.0 into 0.0, so bounds that compare equal under == also produce
			// the same hash.
			return unchecked((myMin + 0.0).GetHashCode() * 31 + (myMax + 0.0).GetHashCode());
		}
	}
}
