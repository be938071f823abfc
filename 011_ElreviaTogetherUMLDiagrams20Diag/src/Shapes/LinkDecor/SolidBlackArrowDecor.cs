/*
 * Filled black arrow decoration, built from fixed base parameters, that MessageShape20 puts at the
 * end of synchCall messages.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LinkDecor
{
  public class SolidBlackArrowDecor : ArrowDecor
  {
    public SolidBlackArrowDecor()
      : base(0.3f, 14d, 12d)
    {
      setFilled(true);
      setColor(Color.Black);
    }
  }
}
