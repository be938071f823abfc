/*
 * Holds internal menu text identifiers, each 'text_create_' followed by the element, for the eight
 * statechart element kinds from state through deferred event.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct StateChartDiagramMenuItemText
    {
        public const string CREATE_STATE = "text_create_state";
        public const string CREATE_START = "text_create_start";
        public const string CREATE_END = "text_create_end";
        public const string CREATE_HISTORY = "text_create_history";
        public const string CREATE_HFORK = "text_create_hfork";
        public const string CREATE_VFORK = "text_create_vfork";
        public const string CREATE_INTERNAL_TRANSITION = "text_create_internal_transition";
        public const string CREATE_DEFERRED_EVENT = "text_create_deferred_event";
    }
}
