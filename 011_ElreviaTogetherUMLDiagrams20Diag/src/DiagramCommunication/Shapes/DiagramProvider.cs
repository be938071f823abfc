/*
 * Registers the communication diagram with the diagram framework: its own viewmap, viewmaps for
 * lifelines, communication links and messages inside it, routing tools and a layout factory.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Tools;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Layout;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class DiagramProvider : DiagramExtensionProvider
	{
		public DiagramProvider(string group) : base(group)
		{
			// Registered under the diagram type name that the element viewmaps below use as their
			// host.
			addViewmap("CommunicationDiagram20", new DiagramViewmap());

			addViewmap("SD20_Lifeline", "CommunicationDiagram20", new CLifelineViewmap());
			addViewmap("SD20_Int_CommunicationLink", "CommunicationDiagram20", new CommunicationViewmap());
			addViewmap("SD20_Message", "CommunicationDiagram20", new CMessageViewmap());

			// Both ends of a communication link are rerouted by the same tool factory type, with
			// one instance per end.
			addToolFactory("Route_Link_Source", "SD20_Int_CommunicationLink", "CommunicationDiagram20", new CommunicationRouteToolFactory());
			addToolFactory("Route_Link_Dest", "SD20_Int_CommunicationLink", "CommunicationDiagram20", new CommunicationRouteToolFactory());

			addLayoutFactory("CommunicationDiagram20", new CommunicationLayoutFactory());
		}

	}
}
