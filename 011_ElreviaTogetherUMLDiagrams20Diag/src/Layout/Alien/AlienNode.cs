/*
 * Wraps a diagram node as a layout-model alien element and keeps the node it was given; dispose
 * releases nothing.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Alien
{
    internal class AlienNode: LmAlienElement
    {
        private readonly IDiagramNode myDiagramNode;

        internal AlienNode(IDiagramNode diagramNode)
        {
            // The node is stored as given, with no check for null.
            myDiagramNode = diagramNode;
        }

        public void dispose()
        {
        }

        private IDiagramNode getDiagramNode()
        {
            return myDiagramNode;
        }
    }
}
