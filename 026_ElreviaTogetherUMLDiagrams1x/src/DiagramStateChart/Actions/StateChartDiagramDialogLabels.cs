/*
 * Holds internal dialog label identifiers, each prefixed 'label_create_', for statechart states,
 * start, end, history, internal transitions, deferred events and the diagram.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct StateChartDiagramDialogLabels
    {
        public const string CREATE_STATE = "label_create_state";
        public const string CREATE_START = "label_create_start";
        public const string CREATE_END = "label_create_end";
        public const string CREATE_HISTORY = "label_create_history";
        /// <summary>
        /// HFORK and VFORK are separate entries, each with its own label identifier.
        /// </summary>
        public const string CREATE_HFORK = "label_create_hfork";
        public const string CREATE_VFORK = "label_create_vfork";
        public const string CREATE_INTERNAL_TRANSITION = "label_create_internal_transition";
        public const string CREATE_DEFERRED_EVENT = "label_create_deferred_event";
        public const string CREATE_STATECHART_DIAGRAM = "label_create_statechart_diagram";
    }
}
