/*
 * Factory contract whose one method returns an ITool from the drawing surface library.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IToolFactory
    {
        ITool createTool();
    }
}
