/*
 * Holds internal large image names for statechart creation actions, each ending in 32; the
 * internal-transition and deferred-event names are shortened to 'internal32' and 'deferred32'.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct StateChartDiagramLargeImages
    {
        public const string CREATE_STATE = "state32";
        public const string CREATE_START = "start32";
        public const string CREATE_END = "end32";
        public const string CREATE_HISTORY = "history32";
        public const string CREATE_HFORK = "hfork32";
        public const string CREATE_VFORK = "vfork32";
        public const string CREATE_INTERNAL_TRANSITION = "internal32";
        public const string CREATE_DEFERRED_EVENT = "deferred32";
        public const string CREATE_STATECHART_DIAGRAM = "statechart_diagram32";
    }
}
