/*
 * Node drag tool that, while the pointer is inside the current parent or within 30 units of its
 * box, lets the diagram adjust the first dragged node's snapped position through
 * adjustAffixedChildPosition. Farther away, the plain snapped point is used.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	public class NodePerimeterDragTool : NodeDragTool
	{
		private const int AWAY_DISTANCE = 30;

		protected override Point adjustPoint(int x, int y)
		{
			Point nextPoint = base.adjustPoint (x, y);
			if (CurrentParent.containsPoint(x, y, DrawingSurface.VisibleRequest.Paint) == true ||
				Geom.DistanceFromRectToPoint(CurrentParent.DisplayBox, new Point(x,y)) < AWAY_DISTANCE)
			{
				// The grab offset is taken off so that the diagram adjusts the node's corner, and
				// then added back to give a pointer position.
				nextPoint.Offset(-myDeltaPoint.X, -myDeltaPoint.Y);
				IDiagramNode node = Elements[0] as IDiagramNode;
				nextPoint = node.Diagram.adjustAffixedChildPosition(node, nextPoint);
				nextPoint.Offset(myDeltaPoint.X, myDeltaPoint.Y);
				return nextPoint;
			}
			return nextPoint;
		}

	}
}
