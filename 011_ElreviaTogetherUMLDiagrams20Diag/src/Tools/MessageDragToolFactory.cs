/*
 * Factory that returns a new MessageDragTool per createTool call, so drag state from one use never
 * carries into another.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class MessageDragToolFactory : IToolFactory
  {
    internal MessageDragToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new MessageDragTool();
    }
  }
}
