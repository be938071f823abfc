/*
 * Factory that creates a new InteractionOccurenceCreateTool each time the framework calls
 * createTool, keeping every use independent.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class InteractionOccurenceCreateToolFactory : IToolFactory
  {
    internal InteractionOccurenceCreateToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new InteractionOccurenceCreateTool();
    }
  }
}
