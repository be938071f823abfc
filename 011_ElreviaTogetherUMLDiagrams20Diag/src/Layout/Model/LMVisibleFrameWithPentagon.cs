using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// A frame drawn with a pentagon title tag in its top left corner.
  /// </summary>
  public abstract class LMVisibleFrameWithPentagon : LMFrame
  {
    internal LMVisibleFrameWithPentagon(IDiagramNode diagramNode)
      : base(diagramNode)
    {
    }

    /// <summary>
    /// Distance of the pentagon from the frame's left border.
    /// </summary>
    protected abstract int getPentagonOffset();

    /// <summary>
    /// Size the title needs: the pentagon's preferred size, widened by its offset.
    /// </summary>
    internal Size getTitlePreferredSize()
    {
      WithPentagonElement withPentagon = getDiagramNode() as WithPentagonElement;
      if (withPentagon == null || withPentagon.getPentagonNode() == null)
        return new Size(getPentagonOffset(), 0);
      Size size = withPentagon.getPentagonNode().PreferredSize;
      return new Size(size.Width + getPentagonOffset(), size.Height);
    }
  }
}
