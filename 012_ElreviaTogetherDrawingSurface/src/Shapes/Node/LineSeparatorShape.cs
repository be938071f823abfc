/*
 * A horizontal separator node with a fixed height of 6 pixels that draws one line across its
 * middle. Each size setter and size query here forces the height to 6 while keeping or taking a
 * width. Its private style starts with a solid line.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  public class LineSeparatorShape : NodeShape {

    private class LSStyle : DynamicShapeStyle {
      private static Hashtable table;

      static LSStyle() {
        // This shared initial state is returned to every instance, and only the line style is
        // preset in it.
        table = new Hashtable(2, 1.0f);
        table[ShapeStyleProperties.LineStyle] = DashStyle.Solid;
      }

      protected override Hashtable getInitialState() {
        return table;
      }
    }

    private const int HEIGHT = 6;
    private const int Y_SHIFT = HEIGHT / 2;

    public LineSeparatorShape() {
      Style = new LSStyle();
      MaximumSize = new Size(ViewConstants.MAX_SIZE_W, HEIGHT);
    }

    public override Size Size {
      set {
        // Accepts the given width, but the height is always pinned to HEIGHT.
        base.Size = new Size(value.Width, HEIGHT);
      }
    }
    public override Size getMinimumSize(Size size) {
      return new Size(0, HEIGHT);
    }

    public override Size MinimumSize {
      set {
        // Keeps the current width rather than the given one, and pins the height.
        base.MinimumSize = new Size(Size.Width, HEIGHT);
      }
    }

    protected override Size getOptimizedPreferredSize(Size size) {
      return new Size(size.Width, HEIGHT);
    }

    public override Size PreferredSize {
      set {
        base.PreferredSize = new Size(Size.Width, HEIGHT);
      }
    }

    public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
      ls.put(new Paint(paint), getPaintLayer(parentLayer));
    }

    private void paint(IDrawingGraphics g) {
      Pen pen = new Pen(Style.ForegroundColor, Style.LineWidth);
      pen.DashPattern = Style.LinePattern;
      pen.DashStyle = Style.LineStyle;
      // The line runs at Y + 3, which is half the height, and stops 2 pixels short of the right
      // edge.
      g.DrawLine(pen, Location.X, Location.Y + Y_SHIFT, Location.X + Size.Width - 2, Location.Y + Y_SHIFT);
    }

  }
}
