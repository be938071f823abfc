/*
 * Registers property-inspector support for the communication diagram: the constructor first adds a
 * factory for the interaction property, then attaches the ordered list of property keys shown for
 * CommunicationDiagram20 elements.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Properties
{
	internal class PropertyProvider : PropertyExtensionProvider
	{
		public PropertyProvider(string group) : base(group)
		{
			AddPropertyFactories();
			AddCommunicationiDiagram20Properties();
		}

		private void AddPropertyFactories()
		{
			// The calling assembly's resource provider resolves the display-name and description
			// keys passed to the factory below.
			IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();

			AddPropertyFactory(new CommunicationDiagramInteractionPropertyFactory(
				"Property.CommunicationDiagram.Interaction.DisplayName",
				"Property.CommunicationDiagram.Interaction.Description",
				provider)); 
		}

		private void AddCommunicationiDiagram20Properties()
		{
			// Keys are listed in the order they are handed to AddPropertyInfo.
			string[] properties = new string[]
			{
				"$property.common.alias",
				"$property.common.name",
				"$property.common.package",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.interaction20.communicationDiagram.interaction",
				"$property.common.diagram_stereotype",
			};
			AddPropertyInfo(properties, "CommunicationDiagram20");
		}

	}
}
