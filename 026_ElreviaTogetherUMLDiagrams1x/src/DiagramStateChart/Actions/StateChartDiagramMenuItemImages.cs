/*
 * Holds menu image names for statechart elements; each value equals the same-named field in
 * StateChartDiagramSmallImages, which also adds diagram and transition-link images.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct StateChartDiagramMenuItemImages
    {
        public const string CREATE_STATE = "tb_state16";
        public const string CREATE_START = "tb_start16";
        public const string CREATE_END = "tb_end16";
        public const string CREATE_HISTORY = "tb_history16";
        public const string CREATE_HFORK = "tb_hfork16";
        public const string CREATE_VFORK = "tb_vfork16";
        public const string CREATE_INTERNAL_TRANSITION = "tb_internal16";
        public const string CREATE_DEFERRED_EVENT = "tb_deferred16";
    }
}
