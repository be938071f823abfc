/*
 * Callback contract that receives a diagram view together with a DiagramState value.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramViewHandler
    {
        void handle(IDiagramView diagramView, DiagramState state);
    }
}
