/*
 * Factory that creates a new DiagramLayoutManager for the given diagram drawing on every call.
 */
using Elrevia.Together.Diagram.Basics.Diagram;


namespace Elrevia.Together.DiagramExtensions.Layout
{
    public class DiagramLayoutFactory : IDiagramLayoutFactory
    {
        public DiagramLayoutFactory()
        {
        }

        public IDiagramLayout createDiagramLayout(IDiagramDrawing diagram)
        {
            return new DiagramLayoutManager(diagram);
        }
    }
}
