/*
 * Callback that receives a diagram drawing together with the IDiagramUpdateDelta for that drawing.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IPostDiagramUpdater
    {
        void handleDiagram(IDiagramDrawing diagram, IDiagramUpdateDelta delta);
    }
}
