/*
 * Arrow end decoration that MessageShape20 uses for every messageSort except synchCall, built from
 * fixed base parameters.
 */
using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LinkDecor
{
  public class AsynchroDecor : ArrowDecor
  {
    public AsynchroDecor()
      : base(0.3, 14d, 1d)
    {
    }
  }
}
