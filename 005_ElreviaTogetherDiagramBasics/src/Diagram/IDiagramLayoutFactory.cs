/*
 * Creates an IDiagramLayout for a given diagram drawing.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramLayoutFactory {
        IDiagramLayout createDiagramLayout(IDiagramDrawing diagram);
    }
}
