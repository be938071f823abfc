/*
 * Sorts shapes by descending Level, so higher levels come first. Equal levels go to the optional
 * auxiliary comparer, or compare as equal when there is none.
 */
using System;
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class ShapeLevelComparer : IComparer
	{
		public ShapeLevelComparer()
		{
		}

		public ShapeLevelComparer(IComparer auxComparer)
		{
			myAuxComparer = auxComparer;
		}

		public int Compare(object x, object y)
		{
			int res = - (((IShape)x).Level.CompareTo(((IShape)y).Level));
			if(myAuxComparer == null || res!=0) {
				return res;
			}
			return myAuxComparer.Compare(x, y);
		}

		private IComparer myAuxComparer;
	}
}
