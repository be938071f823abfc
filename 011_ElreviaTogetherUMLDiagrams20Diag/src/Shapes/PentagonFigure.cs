/*
 * Draws a rectangle with its lower-right corner cut off diagonally, giving a five-sided figure.
 */
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class PentagonFigure : AbstractFigure
    {
        private int cornerSide;

        private Point[] calcPoints(Rectangle bounds)
        {
            // The cut is Height/2 - 2 on each side and is recomputed from the given bounds on
            // every call. For bounds (0,0,100,40) it is 18, giving the points (0,0), (100,0),
            // (100,18), (82,40) and (0,40).
            cornerSide = bounds.Height / 2 - 2;

            Point[] points = new Point[]{new Point(bounds.Left , bounds.Top), new Point(bounds.Right , bounds.Top), 
				new Point(bounds.Right, bounds.Top + cornerSide), new Point(bounds.Right - cornerSide, bounds.Bottom), 
				new Point(bounds.Left , bounds.Bottom), };
            return points;
        }

        public override void paintBorder(IDrawingGraphics g)
        {
            Point[] points = calcPoints(Bounds);
            // Only the right edge, the diagonal cut and the bottom edge are stroked; the top and
            // left edges get no border line.
            g.DrawLine(BorderPen, points[1].X, points[1].Y, points[2].X, points[2].Y);
            g.DrawLine(BorderPen, points[2].X, points[2].Y, points[3].X, points[3].Y);
            g.DrawLine(BorderPen, points[3].X, points[3].Y, points[4].X, points[4].Y);
        }

        protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
        {
            Point[] points = calcPoints(bounds);
            // The fill path uses all five points, so the filled area covers the whole pentagon
            // even though the border does not.
            pathContainer.addPoint(points[0].X, points[0].Y);
            pathContainer.addPoint(points[1].X, points[1].Y);
            pathContainer.addPoint(points[2].X, points[2].Y);
            pathContainer.addPoint(points[3].X, points[3].Y);
            pathContainer.addPoint(points[4].X, points[4].Y);
        }

        protected override AbstractFigure cloneFigure()
        {
            return new PentagonFigure();
        }
    } 
}
