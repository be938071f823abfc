/*
 * Places a shortcut icon on the lower-left edge of a use case ellipse, recomputing its position
 * from the shape's bounds before each paint or bounds query.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Icons;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes.Icons;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes
{
  public class UseCaseShortcutDecorator : ShortcutDecorator
  {
    public UseCaseShortcutDecorator() : base() 
    {
      DecorationIcon = new ShortcutIcon(-8+12, -8, 9);
    }
    
    public override void paint(IShape shape, IDrawingGraphics g)
    {
      // The icon is one shared object, so its location is set from the given shape before every
      // use.
      DecorationIcon.AbsLocation = this.getShortcutCoords(shape);
      DecorationIcon.paint(g, shape.DisplayBox);
    }

    public override Rectangle getBounds(IShape shape)
    {
      
      DecorationIcon.AbsLocation = this.getShortcutCoords(shape);
      return Rectangle.Round(DecorationIcon.getBounds(shape.DisplayBox));
    }

    private PointF getShortcutCoords(IShape shape)
    {
      Rectangle shapeBounds = shape.DisplayBox;

      float ellWidth = ((float)shapeBounds.Width) / 2.0f;
      float ellHeight = ((float)shapeBounds.Height) / 2.0f;

      float x, y;

      // Local coordinates

      x = -1.0f * ellWidth + 10.0f;
      // Solves the ellipse equation for the lower point 10 in from the left. Width 100 and height
      // 60 give x -40 and y 18, placing the icon at X+10, Y+48 minus half its height. Width 10
      // gives y 0, and widths below 10 give NaN.
      y = (float)(Math.Sqrt(1 - (x * x) / (ellWidth * ellWidth)) * ellHeight);

      // Relative to shape's upper-left corner
      x += shapeBounds.X + ellWidth;
      y += shapeBounds.Y + ellHeight - DecorationIcon.Size.Height/2f;

      return new PointF(x, y);
    }
  }
}
