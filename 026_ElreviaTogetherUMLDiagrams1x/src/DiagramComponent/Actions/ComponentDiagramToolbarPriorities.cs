/*
 * Assigns integer priorities to component-diagram toolbar entries, from 10 for subsystems up to 40
 * for dependency links, with gaps between the values.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ComponentDiagramToolbarPriorities
    {
        public const int CREATE_SUBSYSTEM = 10;
        public const int CREATE_COMPONENT = 15;
        public const int CREATE_COMPONENT_INTERFACE = 20;
        public const int CREATE_SUPPORTS_LINK = 35;
        public const int CREATE_DEPENDENCY_LINK = 40;
    }
}
