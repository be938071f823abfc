/*
 * Holds public small image names for component-diagram actions; the first three match
 * ComponentDiagramMenuItemImages, while the diagram and supports-link entries appear only here.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    public struct ComponentDiagramSmallImages
    {
        public const string CREATE_COMPONENT = "tb_component16";
        public const string CREATE_SUBSYSTEM = "tb_subsystem16";
        public const string CREATE_COMPONENT_INTERFACE = "tb_component_interface16";
        public const string CREATE_COMPONENT_DIAGRAM = "component_diagram16";
        public const string CREATE_SUPPORTS_LINK = "tb_supports_link16";
    }
}
