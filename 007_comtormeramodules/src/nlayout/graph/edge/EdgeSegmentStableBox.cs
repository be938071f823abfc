/*
 * Box edge segment whose position can be set directly, and which reports as an sbyte its incident
 * side for a given rectangle.
 */
using System.Drawing;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// @see EdgeSegmentBox , EdgeSegment, SimpleEdgeBody
	/// </summary>
	public interface EdgeSegmentStableBox : EdgeSegmentBox, EdgeSegment 
	{
		void setX(int x);

		void setY(int y);
    
		void setPosition(int x, int y);

		void setPosition(Point position);

		sbyte getIncidentSide(Rectangle box);
	}
}
