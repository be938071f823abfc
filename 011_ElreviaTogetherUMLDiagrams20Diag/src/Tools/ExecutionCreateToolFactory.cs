/*
 * Factory that returns a fresh ExecutionCreateTool from each createTool call, so tool instances
 * are never reused.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class ExecutionCreateToolFactory : IToolFactory
  {
    internal ExecutionCreateToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new ExecutionCreateTool();
    }
  }
}
