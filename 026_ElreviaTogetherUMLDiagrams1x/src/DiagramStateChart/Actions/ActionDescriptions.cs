/*
 * Holds description identifiers for statechart creation actions, covering states, start, end,
 * history, HFORK and VFORK, internal transitions, deferred events, transition links and the
 * diagram. The struct is internal and shares its name with ActionDescriptions in the component and
 * deployment namespaces, so code using more than one must qualify it.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct ActionDescriptions
    {
        public const string CREATE_STATE = "action_description_create_state";
        public const string CREATE_START = "action_description_create_start";
        public const string CREATE_END = "action_description_create_end";
        public const string CREATE_HISTORY = "action_description_create_history";
        public const string CREATE_HFORK = "action_description_create_hfork";
        public const string CREATE_VFORK = "action_description_create_vfork";
        public const string CREATE_INTERNAL_TRANSITION = "action_description_create_internal_transition";
        public const string CREATE_DEFERRED_EVENT = "action_description_create_deferred_event";
        public const string CREATE_TRANSITION_LINK = "action_description_create_transition_link";
        public const string CREATE_STATECHART_DIAGRAM = "action_description_create_statechart_diagram";
    }
}
