/*
 * Decoration painted between two points at a link end, with bounds for that same point pair.
 * advanceLinkEndPoint derives an adjusted end point from the last and penultimate points.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public interface ILinkDecoration
    {
        void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground);

        Rectangle getBounds(Point p1, Point p2);

        void setColor(Color color);

        void setFilled(bool filled);

        Point advanceLinkEndPoint(Point lastPoint, Point penultimatePoint);
    }
}
