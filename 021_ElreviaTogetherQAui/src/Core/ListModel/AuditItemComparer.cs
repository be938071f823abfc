/*
 * Orders audit list rows for ArrayList.Sort by one column, with direction as the sign of the
 * result: 1 keeps the column's natural order and -1 reverses it.
 */
using System;
using System.Collections;

namespace Elrevia.Together.QAui.Core.ListModel
{
	internal class AuditItemComparer : IComparer
	{
		private int col;
		private int direction;

		internal AuditItemComparer (int col, int direction)
		{
			this.col = col;
			this.direction = direction;
		}

		public int Compare(object x, object y)
		{
			AuditListItem ax = x as AuditListItem;
			AuditListItem ay = y as AuditListItem;
			// Objects that are not audit items fall back to comparing hash codes, which gives a
			// consistent but arbitrary order.
			if (ax == null || ay == null)
			{
				if (x.GetHashCode () > y.GetHashCode ())
				{
					return direction;
				}
				else if (x.GetHashCode () < y.GetHashCode ())
				{
					return -direction;
				}
				return 0;
			}
			try
			{
				IComparable ux = null;
				IComparable uy = null;
				if (ax.Columns == 1)
				{
					ux = ax.GetValue (0);
				}
				else
				{
					ux = ax.GetValue (col);
				}
				if (ay.Columns == 1)
				{
					uy = ay.GetValue (0);
				}
				else
				{
					uy = ay.GetValue (col);
				}
				// A null value, or a CompareTo that throws because the two values differ in type
				// (an int severity against a stored string), leaves the pair equal (0).
				if (ux != null && uy != null)
				{
					int com = ux.CompareTo (uy);
					if (com > 0)
					{
						return direction;
					}
					else if (com < 0)
					{
						return -direction;
					}
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
				{
					Tracer.Trace (Tracer.DEBUG, ex);
				}
			}
			return 0;
		}
	}
}
