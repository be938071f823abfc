/*
 * Straight edge segment between an in point and an out point, reporting whether it is vertical or
 * horizontal.
 */
using System.Drawing;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// @see EdgeSegment
	/// </summary>
	public interface EdgeSegmentLine : EdgeSegment 
	{
		bool Vertical
		{
			get;
		}

		bool Horizontal
		{
			get;
		}

		Point InPoint
		{
			get;
			set;
		}

		Point OutPoint
		{
			get;
			set;
		}
	}
}
