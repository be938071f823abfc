/*
 * Factory that creates a new StateInvariantCreateTool whenever the framework calls createTool.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class StateInvariantCreateToolFactory : IToolFactory
  {
    internal StateInvariantCreateToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new StateInvariantCreateTool();
    }
  }
}
