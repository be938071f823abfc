/*
 * Factory handed to the layout framework; each call creates a new CommunicationLayoutManager for
 * the given diagram drawing.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Layout;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Layout
{
    public class CommunicationLayoutFactory : IDiagramLayoutFactory
    {
        public IDiagramLayout createDiagramLayout(IDiagramDrawing diagram)
        {
            return new CommunicationLayoutManager(diagram);
        }
    }
}
