/*
 * Factory returning a new MessageCreateTool per createTool call, so each link creation starts with
 * its own resolver.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class MessageCreateToolFactory : IToolFactory
  {
    internal MessageCreateToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new MessageCreateTool();
    }
  }
}
