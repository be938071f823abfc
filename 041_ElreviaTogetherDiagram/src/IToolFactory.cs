/*
 * Factory whose createTool returns a drawing-surface ITool.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
    public interface IToolFactory
    {
        ITool createTool();
    }
}
