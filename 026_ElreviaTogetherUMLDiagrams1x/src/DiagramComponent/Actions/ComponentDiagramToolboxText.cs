namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    /// <summary>
    /// Holds public toolbox label identifiers for component-diagram creation entries, each value
    /// prefixed 'tb_text_create_'.
    /// </summary>
    public struct ComponentDiagramToolboxText
    {
        public const string CREATE_COMPONENT = "tb_text_create_component";
        public const string CREATE_SUBSYSTEM = "tb_text_create_subsystem";
        public const string CREATE_COMPONENT_INTERFACE = "tb_text_create_interface";
        public const string CREATE_SUPPORTS_LINK = "tb_text_create_supports_links";
    }
}
