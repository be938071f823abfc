/*
 * Creates the link shape for communication links; each new CommunicationShape collects, while it
 * is constructed, the message shapes already on the diagram between its ends.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class CommunicationViewmap : LinkViewmap
	{
		public CommunicationViewmap()
		{
		}

		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent,
			IDiagramElement source, IDiagramElement dest)
		{
			// Source and dest are the lifeline shapes that the link connects.
			return new CommunicationShape(reference , parent , source , dest);
		}
	}
}
