namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Resources
{
	using System.Reflection;
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager;

	/// <summary>
	/// This class provides access to resources using <see cref="IResourceProvider"/>.
	/// This provides special for each plugin access and is lazy called only when someone needs some resorces (usually at startup).
	/// Usually all resources are placed in the plugin assembly.
	/// </summary>
	internal class ResourceProvider : ResourceExtensionProvider
	{
        /// <summary>
        /// Resources are looked up in this assembly, so the image and string names below must exist
        /// as embedded resources in it.
        /// </summary>
        public ResourceProvider(string group) : base(group, Assembly.GetExecutingAssembly())
        {
            // Only the diagram gets a large icon; elements and links register only small green and
            // transparent icons.
            this.addImageResource("TransparentLarge", "ComponentDiagram20", "component_diagram20_32");
            this.addImageResource("GreenSmall", "ComponentDiagram20", "component_diagram20_16");
            this.addImageResource("TransparentSmall", "ComponentDiagram20", "tran_component_diagram20_16");
            this.addStringResource("MetaclassName", "ComponentDiagram20", "RegistrationClass.DIAGRAM_COMPONENT_20");
           
            this.addImageResource("GreenSmall", "Component20", "tb_component_20");
            this.addImageResource("TransparentSmall", "Component20", "tran_component_20");
            this.addStringResource("MetaclassName", "Component20", "RegistrationClass.COMPONENT_20");

            this.addImageResource("GreenSmall", "rc:delegationConnector20", "tb_link_connector_20");
            this.addImageResource("TransparentSmall", "rc:delegationConnector20", "tran_link_connector_20");
            this.addStringResource("MetaclassName", "rc:delegationConnector20", "RegistrationClass.LINK_DELEGATION_CONNECTOR_20");
            
            this.addImageResource("GreenSmall", "Realization20", "tb_link_realization_20");
            this.addImageResource("TransparentSmall", "Realization20", "tran_link_realization_20");
            this.addStringResource("MetaclassName", "Realization20", "RegistrationClass.LINK_REALIZATION_20");
        }
    }
}
