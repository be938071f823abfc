using System.Drawing;

namespace Elrevia.Together.DrawingSurface
{
  // Shape decorator interface
  public interface IShapeDecorator {
    // Paint
    void paint(IShape shape, IDrawingGraphics g);

    // The bounding box of the decorator
    Rectangle getBounds(IShape shape);
  }
}
