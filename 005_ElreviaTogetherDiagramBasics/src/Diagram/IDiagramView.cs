/*
 * Extends the drawing view with its diagram drawing and a request to show a context menu at a
 * point for an action context.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.OpenAPI3.Actions;
using System.Drawing;
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramView : IDrawingView
    {
        IDiagramDrawing Diagram { get; }

        void ShowContextMenu(Point point, IActionContext actionContext);
    }
}
