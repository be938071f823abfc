/*
 * Holds menu text identifiers for three component-diagram creation actions, each prefixed
 * 'text_create_'; internal to this assembly.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ComponentDiagramMenuItemText
    {
        public const string CREATE_COMPONENT = "text_create_component";
        public const string CREATE_SUBSYSTEM = "text_create_subsystem";
        public const string CREATE_COMPONENT_INTERFACE = "text_create_interface";
    }
}
