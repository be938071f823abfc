/*
 * Holds menu image names; its three values equal those of the same-named fields in
 * ComponentDiagramSmallImages.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    struct ComponentDiagramMenuItemImages
    {
        public const string CREATE_COMPONENT = "tb_component16";
        public const string CREATE_SUBSYSTEM = "tb_subsystem16";
        public const string CREATE_COMPONENT_INTERFACE = "tb_component_interface16";
    }
}
