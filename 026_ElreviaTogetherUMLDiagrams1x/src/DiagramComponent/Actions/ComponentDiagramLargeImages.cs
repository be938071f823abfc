/*
 * Holds large image names for component-diagram actions, each ending in 32 where the small-image
 * names end in 16; internal to the assembly.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ComponentDiagramLargeImages
    {
        public const string CREATE_COMPONENT = "component32";
        public const string CREATE_SUBSYSTEM = "subsystem32";
        public const string CREATE_COMPONENT_INTERFACE = "interface32";
        public const string CREATE_COMPONENT_DIAGRAM = "component_diagram32";
    }
}
