/*
 * Identifies component-diagram toolbox actions; internal to the assembly.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ComponentDiagramToolboxAction
    {
        public const string CREATE_COMPONENT = "$diagram.component.tbx.create_component";
        public const string CREATE_SUBSYSTEM = "$diagram.component.tbx.create_subsystem";
        public const string CREATE_COMPONENT_INTERFACE = "$diagram.component.tbx.create_component_interface";
        /// <summary>
        /// The link actions use the prefix '$diagram.tbx.component.' while the element actions use
        /// '$diagram.component.tbx.', so a search on one prefix finds only part of the set.
        /// </summary>
        public const string CREATE_SUPPORTS_LINK = "$diagram.tbx.component.create_supports_link";
        public const string CREATE_DEPENDENCY_LINK = "$diagram.tbx.component.create_dependency_link";
    }
}
