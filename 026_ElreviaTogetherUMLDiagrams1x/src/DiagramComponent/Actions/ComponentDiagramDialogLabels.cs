/*
 * Holds dialog label identifiers for component-diagram creation, all prefixed 'label_create_'. The
 * struct is internal, so only this assembly can use them.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ComponentDiagramDialogLabels
    {
        public const string CREATE_COMPONENT = "label_create_component";
        public const string CREATE_SUBSYSTEM = "label_create_subsystem";
        public const string CREATE_COMPONENT_INTERFACE = "label_create_interface";
        public const string CREATE_COMPONENT_DIAGRAM = "label_create_component_diagram";
    }
}
