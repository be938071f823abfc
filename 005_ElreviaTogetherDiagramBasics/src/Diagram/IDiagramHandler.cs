/*
 * Receives a diagram together with its DiagramState, open or close.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramHandler {
        void handle(IDiagramDrawing diagram, DiagramState state);
    }
}
