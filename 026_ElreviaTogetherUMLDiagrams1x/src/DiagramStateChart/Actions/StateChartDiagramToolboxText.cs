/*
 * Holds public toolbox text identifiers prefixed 'tb_text_create_' for seven statechart toolbox
 * entries, from state through transition link.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    public struct StateChartDiagramToolboxText
    {
        public const string CREATE_STATE = "tb_text_create_state";
        public const string CREATE_START = "tb_text_create_start";
        public const string CREATE_END = "tb_text_create_end";
        public const string CREATE_HISTORY = "tb_text_create_history";
        public const string CREATE_HFORK = "tb_text_create_hfork";
        public const string CREATE_VFORK = "tb_text_create_vfork";
        public const string CREATE_TRANSITION_LINK = "tb_text_create_transition_link";
    }
}
