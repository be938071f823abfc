/*
 * Builds layout items from plain geometry. A rectangle becomes a RectangleLayoutItem whose outline
 * runs through its four corners and back to the start; a point array becomes a PolygonLayoutItem,
 * closed the same way.
 */
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class LayoutItemFactory
	{
		public static ILayoutItem createAdapter(Rectangle rect)
		{
			PathContainer pathContainer = new PathContainer();
			pathContainer.addPoint(rect.Left, rect.Top);
			pathContainer.addPoint(rect.Right, rect.Top);
			pathContainer.addPoint(rect.Right, rect.Bottom);
			pathContainer.addPoint(rect.Left, rect.Bottom);
			pathContainer.addPoint(rect.Left, rect.Top);

			return new RectangleLayoutItem(rect, pathContainer);
		}

		public static ILayoutItem createAdapter(PointF[] points)
		{
			PathContainer pathContainer = new PathContainer();
			// Starts as an empty rectangle at the first point and grows to cover each point, then
			// rounds to integer bounds; an empty array throws on points[0].
			RectangleF rect = new RectangleF(points[0], new Size(0, 0));
			for (int i = 0; i < points.Length; i++)
			{
				rect = Geom.Union(rect, points[i]);
				pathContainer.addPoint(points[i]);
			}
			pathContainer.addPoint(points[0]);

			return new PolygonLayoutItem(Rectangle.Round(rect), pathContainer);
		}
	
	}
}
