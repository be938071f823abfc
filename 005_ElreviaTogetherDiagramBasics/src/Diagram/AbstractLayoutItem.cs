/*
 * Provides the shared base for layout items: subclasses supply bounds, a point test and a path
 * container, and the base builds on them rectangle tests, a path iterator, transformation and the
 * intersection points with another path. The rectangle tests use only corner checks against the
 * abstract contains(x, y). getIntersectionPoints walks the other path's move and line segments. It
 * collects crossings with this item's closed outline plus the path vertices that lie inside the
 * item, and a hashtable keyed through PointComparer removes duplicates.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public abstract class AbstractLayoutItem : ILayoutItem
	{
		/// <summary>
		/// Orders points by X and then by Y, both descending; the hashtable below uses only its
		/// zero result, as its key equality test.
		/// </summary>
		class PointComparer : IComparer 
		{    
			public int Compare( Object o1, Object o2 ) 
			{
				PointF p1 = (PointF)o1;
				PointF p2 = (PointF)o2;
			
				if (p1.X < p2.X)
					return 1;
				if (p1.X > p2.X)
					return -1;

				if (p1.Y < p2.Y)
					return 1;
				if (p1.Y > p2.Y)
					return -1;
				return 0;
			}
		}


		public abstract bool isRectangular ();

		public bool contains (int x, int y, int w, int h)
		{
			// Tests only the top-left and bottom-right corners against the point test.
			return contains(x, y) && contains(x + w, y + h);
		}

		public bool intersects (int x, int y, int w, int h)
		{
			// Returns true as soon as one of the four corners passes the point test.
			return contains(x, y) || 
				contains(x + w, y) ||
				contains(x + w, y + h) ||
				contains(x, y + h);
		}

		public abstract Rectangle getBounds ();

		public IPathIterator getPathIterator()
		{
			return new ContainerPathIterator(getPathContainer(), false);
		}

		public abstract void setBounds (Rectangle bounds);

		public void transform (LIAffineTransform at)
		{
			// Maps the current bounds through the transform and hands the result to setBounds, so
			// each subclass sees the change only there.
			setBounds(at.transform(getBounds()));
		}

		public abstract ILayoutItem clone();

		public abstract void Dispose ();

		public abstract bool contains (int x, int y);

		protected abstract IPathContainer getPathContainer();


		public ICollection getIntersectionPoints(IPathIterator pathIterator)
		{
			ICollection container = PathContainer.getClosedPath(getPathContainer().getPathSegments());

			Hashtable hashtable = new Hashtable(null, new PointComparer());

			// Start point for a line segment that comes before any move segment.
			PointF currPos = new PointF(1e30f, 1e30f);

			while (!pathIterator.isDone())
			{
				// Six slots fit the largest segment, a cubic with three points; only the first two
				// are read here.
				double [] coords = new double[6];
				int type = pathIterator.currentSegment(coords);
				switch (type)
				{
					case ContainerPathIterator.SEG_LINETO:
						// Intersects each segment of this item's closed outline with the line from
						// the previous position to the new end point.
						foreach (IPathSegment segment in container)
						{
							addToHashtable(hashtable, 
								segment.intersectWithLine(
								currPos, 
								new PointF((float)coords[0], (float)coords[1])));
						}
						currPos = new PointF((float)coords[0], (float)coords[1]);
						// The end point is also kept when it lies inside this item, tested on
						// integer-truncated coordinates.
						if (!hashtable.Contains(currPos) && contains((int)currPos.X, (int)currPos.Y))
							hashtable[currPos] = null;
						break;
					case ContainerPathIterator.SEG_MOVETO:
						currPos = new PointF((float)coords[0], (float)coords[1]);
						if (!hashtable.Contains(currPos) && contains((int)currPos.X, (int)currPos.Y))
							hashtable[currPos] = null;
						break;
					// Curve and close segments add no points and leave currPos unchanged.
					case ContainerPathIterator.SEG_QUADTO:
						break;
					case ContainerPathIterator.SEG_CUBICTO:
						break;
					case ContainerPathIterator.SEG_CLOSE:
						break;
					default:
						break;
				}
				pathIterator.next();
			}
			// Fewer than two distinct points give an empty list, so a single touching point is not
			// reported.
			if (hashtable.Keys.Count > 1)
				return hashtable.Keys;

			return new ArrayList();
		}

		private static void addToHashtable(Hashtable hashtable, ICollection collection)
		{
			foreach (object obj in collection)
			{
				hashtable[obj] = null;
			}
		}
	}
}
