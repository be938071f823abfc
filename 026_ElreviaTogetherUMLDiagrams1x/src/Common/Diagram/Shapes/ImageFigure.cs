/*
 * Paints a rectangle figure as an image stretched to fill its bounds. Any exception thrown while
 * drawing is caught and ignored, and the figure is then left unpainted.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class ImageFigure : RectangleFigure
  {
    private Image myImage;

    public override void paintBackground(IDrawingGraphics g)
    {
      Rectangle bounds = base.Bounds;
      try
      {
        g.DrawImage(myImage, bounds.X, bounds.Y, bounds.Width, bounds.Height);
      }
      catch {}
    }

    public Image Image
    {
      get
      {
        return myImage;
      }
      set
      {
        myImage = value;
      }
    }
  }
}
