/*
 * Supplies a new ActivityChildCreateTool on every createTool call, so no tool state is shared
 * between uses.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes.Tools
{
    internal class ActivityChildCreateToolFactory : IToolFactory
    {
        internal ActivityChildCreateToolFactory() { }

        public ITool createTool()
        {
            return new ActivityChildCreateTool();
        }
    }
}
