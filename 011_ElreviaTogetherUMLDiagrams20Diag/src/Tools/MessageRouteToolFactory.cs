/*
 * Factory giving the framework a new MessageRouteTool on each createTool call.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class MessageRouteToolFactory : IToolFactory
  {
    internal MessageRouteToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new MessageRouteTool();
    }
  }
}
