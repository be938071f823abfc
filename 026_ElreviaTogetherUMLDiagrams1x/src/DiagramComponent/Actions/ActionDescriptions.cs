/*
 * Holds description identifiers for component-diagram creation actions. With no access modifier
 * the struct is internal to this assembly, and same-named structs exist in the deployment and
 * statechart namespaces.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ActionDescriptions
    {
        public const string CREATE_COMPONENT = "action_description_create_component";
        public const string CREATE_SUBSYSTEM = "action_description_create_subsystem";
        public const string CREATE_COMPONENT_INTERFACE = "action_description_create_interface";
        public const string CREATE_SUPPORTS_LINK = "action_description_create_supports_links";
        public const string CREATE_COMPONENT_DIAGRAM = "action_description_create_component_diagram";
    }
}
