/*
 * Holds public small image names for statechart creation actions. The element and link entries
 * start with 'tb_' and end in 16, the element ones matching StateChartDiagramMenuItemImages, while
 * the diagram image drops the 'tb_' prefix.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    public struct StateChartDiagramSmallImages
    {
        public const string CREATE_STATE = "tb_state16";
        public const string CREATE_START = "tb_start16";
        public const string CREATE_END = "tb_end16";
        public const string CREATE_HISTORY = "tb_history16";
        public const string CREATE_HFORK = "tb_hfork16";
        public const string CREATE_VFORK = "tb_vfork16";
        public const string CREATE_INTERNAL_TRANSITION = "tb_internal16";
        public const string CREATE_DEFERRED_EVENT = "tb_deferred16";
        public const string CREATE_STATECHART_DIAGRAM = "statechart_diagram16";
        public const string CREATE_TRANSITION_LINK = "tb_transition_link16";
    }
}
