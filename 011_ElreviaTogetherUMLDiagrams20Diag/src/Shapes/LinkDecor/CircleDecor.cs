/*
 * Link decoration that fills a black circle at the first point given; it leaves the link end point
 * unchanged.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LinkDecor
{
  internal class CircleDecor : ILinkDecoration
  {
    private Brush myBrush;
    /// <summary>
    /// The constructor always overwrites this 4f start value.
    /// </summary>
    private float myRadius = 4f;

    public CircleDecor(float radius)
    {
      myBrush = new SolidBrush(Color.Black);
      myRadius = radius;
    }

    public Point advanceLinkEndPoint(Point lastPoint, Point penultimatePoint)
    {
      return lastPoint;
    }

    /// <summary>
    /// Colour and fill requests are ignored, and paint also ignores its foreground argument, so the
    /// circle stays black.
    /// </summary>
    public void setColor(Color color)
    {
    }

    public void setFilled(bool filled)
    {
    }

    public virtual void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground)
    {
      g.FillEllipse(myBrush, calcBounds(p1));
    }

    public virtual Rectangle getBounds(Point p1, Point p2)
    {
      return calcBounds(p1);
    }

    /// <summary>
    /// For example, radius 2 at (100,50) yields Rectangle(97,47,4,4).
    /// </summary>
    private Rectangle calcBounds(Point center)
    {
      return new Rectangle((int)(center.X - myRadius - 1f),
                           (int)(center.Y - myRadius - 1f),
                           (int)(myRadius * 2f),
                           (int)(myRadius * 2f));
    }
  }
}
