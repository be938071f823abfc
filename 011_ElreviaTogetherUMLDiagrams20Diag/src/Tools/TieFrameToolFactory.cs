/*
 * Factory that returns a new TieFrameTool, with its own resolver, on each createTool call.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class TieFrameToolFactory : IToolFactory
  {
    internal TieFrameToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new TieFrameTool();
    }
  }
}
