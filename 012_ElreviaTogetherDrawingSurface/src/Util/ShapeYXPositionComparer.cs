/*
 * Orders shapes row by row: by Location Y first, then by X, then by the difference of their hash
 * codes. One lazily created instance is shared.
 */
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class ShapeYXPositionComparer : IComparer
	{
		private static ShapeYXPositionComparer myInstance;

		public static ShapeYXPositionComparer Instance
		{
			get
			{
				if(myInstance == null) {
					myInstance = new ShapeYXPositionComparer();
				}
				return myInstance;
			}
		}

		private ShapeYXPositionComparer()
		{
		}

		public	int Compare(object o1, object o2)
		{
			IShape s1 = (IShape) o1;
			IShape s2 = (IShape) o2;
			System.Drawing.Point l1 = s1.Location;
			System.Drawing.Point l2 = s2.Location;
			// For example, (5,1) sorts before (3,9).
			if(l1.Y != l2.Y) {
				return l1.Y - l2.Y;
			}
			if(l1.X != l2.X) {
				return l1.X - l2.X;
			}
			return s1.GetHashCode() - s2.GetHashCode();
		}
	}
}
