/*
 * Orders shapes by Location X, then by Y, then by the difference of their hash codes so that
 * shapes at the same spot still get an order. One lazily created instance is shared.
 */
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class ShapeXYPositionComparer : IComparer
	{
		private static ShapeXYPositionComparer myInstance;

		public static ShapeXYPositionComparer Instance
		{
			get
			{
				if(myInstance == null) {
					myInstance = new ShapeXYPositionComparer();
				}
				return myInstance;
			}
		}

		private ShapeXYPositionComparer()
		{
		}

		public	int Compare(object o1, object o2)
		{
			IShape s1 = (IShape) o1;
			IShape s2 = (IShape) o2;
			System.Drawing.Point l1 = s1.Location;
			System.Drawing.Point l2 = s2.Location;
			// For example, (3,9) sorts before (5,1).
			if(l1.X != l2.X) {
				return l1.X - l2.X;
			}
			if(l1.Y != l2.Y) {
				return l1.Y - l2.Y;
			}
			return s1.GetHashCode() - s2.GetHashCode();
		}
	}
}
