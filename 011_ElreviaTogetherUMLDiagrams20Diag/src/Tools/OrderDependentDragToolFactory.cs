/*
 * Factory returning a new OrderDependentDragTool for each createTool call, so each drag gets its
 * own tool.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class OrderDependentDragToolFactory : IToolFactory
  {
    internal OrderDependentDragToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new OrderDependentDragTool();
    }
  }
}
