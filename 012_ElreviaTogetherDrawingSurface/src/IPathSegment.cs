using System;
using System.Collections;
using System.Drawing;

namespace Elrevia.Together.DrawingSurface
{
	public interface IPathSegment
	{
		ICollection getPathItems();

		/// <summary>
		/// Returns the items where the line from start to end crosses this segment.
		/// </summary>
		ICollection intersectWithLine(PointF startPoint, PointF endPoint);

		/// <summary>
		/// Gets the starting point of the segment
		/// </summary>
		PointF getFirstPoint();

		/// <summary>
		/// An <code>IPathSegment</code> may be a line without end points.
		/// In this case <code>getLastPoint()</code> will return 
		/// the same point as getFirstPoint();
		/// </summary>
		PointF getLastPoint();

		bool belongsToLine(PointF pt1, PointF pt2);

		String toString();
	}
}
