/*
 * Wraps a diagram link as a layout-model alien element and keeps the link it was given; dispose
 * releases nothing.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Alien
{
    internal class AlienLink: LmAlienElement
    {
        private readonly IDiagramLink myDiagramLink;

        internal AlienLink(IDiagramLink diagramLink)
        {
            // The link is stored as given, with no check for null.
            myDiagramLink = diagramLink;
        }

        public void dispose()
        {
        }

        private IDiagramLink getDiagramLink()
        {
            return myDiagramLink;
        }
    }
}
