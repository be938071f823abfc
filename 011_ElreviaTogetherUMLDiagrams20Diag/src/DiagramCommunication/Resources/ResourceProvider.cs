/*
 * Maps each metaclass of the communication diagram to a localized name key and its icons, all
 * looked up in the executing assembly passed to the base constructor.
 */
using System.Reflection;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Resources
{
	internal class ResourceProvider : ResourceExtensionProvider
	{

		public ResourceProvider(string group) : base(group, Assembly.GetExecutingAssembly())
		{
			// Each call takes a resource kind, the metaclass it belongs to and the resource name.
			// The diagram gets a large icon and two small ones, while the interaction, lifeline
			// and communication link each get only small green and transparent icons.
			addStringResource(				"MetaclassName", 		"CommunicationDiagram20",		"Metaclass.DIAGRAM_COMMUNICATION_20");
			addImageResource(				"TransparentLarge",	"CommunicationDiagram20",		"communication_diagram20_32");
			addImageResource(				"GreenSmall",				"CommunicationDiagram20",		"communication_diagram20_16");
			addImageResource(				"TransparentSmall",	"CommunicationDiagram20",		"tran_communication_diagram20_16");

			addStringResource(				"MetaclassName", 		"SD20_Interaction",		"Metaclass.INTERACTION");
			addImageResource(				"GreenSmall",				"SD20_Interaction",		"interaction");
			addImageResource(				"TransparentSmall",	"SD20_Interaction",		"tran_interaction");

			addStringResource(				"MetaclassName", 		"SD20_Lifeline",		"Metaclass.LIFELINE");
			addImageResource(				"GreenSmall",				"SD20_Lifeline",		"lifeline");
			addImageResource(				"TransparentSmall",	"SD20_Lifeline",		"tran_lifeline");

			addStringResource(				"MetaclassName", 		"SD20_Int_CommunicationLink",		"Metaclass.COMMUNICATION");
			addImageResource(				"GreenSmall",				"SD20_Int_CommunicationLink",		"communication");
			addImageResource(				"TransparentSmall",	"SD20_Int_CommunicationLink",		"tran_communication");

		}

	}
}
