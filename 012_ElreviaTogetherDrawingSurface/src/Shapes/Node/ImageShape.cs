/*
 * A node that shows one bitmap at its location with one pixel of space on each side, so its
 * minimum, preferred and maximum sizes are the bitmap size plus 2. A minimum or maximum size that
 * was set explicitly takes precedence. With no bitmap, the sizes are empty.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
    public class ImageShape : NodeShape {
    private System.Drawing.Bitmap myBitmap;

    public ImageShape(System.Drawing.Bitmap img) {
      myBitmap = img;
    }

    public override Size getMinimumSize(Size size) {
      if (MinimumSet)
        return base.getMinimumSize(size);
      if (myBitmap == null)
        return Size.Empty;
      // For example, a 16x16 bitmap gives 18x18.
      return new Size(myBitmap.Width + 2, myBitmap.Height + 2);
    }

    protected override Size getOptimizedPreferredSize(Size size) {
      if (myBitmap == null)
        return Size.Empty;
      return new Size(myBitmap.Width + 2, myBitmap.Height + 2);
    }

    public override Size getMaximumSize(Size size) {
      if (MaximumSet)
        return base.getMaximumSize(size);
      if (myBitmap == null)
        return Size.Empty;
      return new Size(myBitmap.Width + 2, myBitmap.Height + 2);
    }

    protected override void putBackground(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
      base.putBackground(ls, g, parentLayer);
      // The image is queued after the base background so it draws on top, offset by 1 to sit
      // inside the 2 pixels of padding.
      ls.put(new Paint(paintImage), getPaintLayer(parentLayer));
    }

    private void paintImage(IDrawingGraphics g) {
      g.DrawImage(myBitmap, Location.X + 1, Location.Y + 1);
    }
  }
}
