/*
 * Factory that hands the framework a new CombinedFragmentCreateTool on each createTool call, so no
 * tool state is shared between uses.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class CombinedFragmentCreateToolFactory : IToolFactory
  {
    internal CombinedFragmentCreateToolFactory() : base()
    {
    }

    public ITool createTool()
    {
      return new CombinedFragmentCreateTool();
    }
  }
}
