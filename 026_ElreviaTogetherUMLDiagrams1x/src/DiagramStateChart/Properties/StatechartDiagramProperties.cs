/*
 * Names statechart properties under the '$property.statechart.' prefix: synchronization and plain
 * conditions, the deep flag, event, guard, action and send parts, target class, and deferred-event
 * and internal-transition variants.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Properties
{
    public struct StatechartDiagramProperties
    {
        public const string SYNCH_CONDITION = "$property.statechart.synchroniztionCondition";
        public const string DEEP = "$property.statechart.deep";
        /// <summary>
        /// ACTION_EXPRESSION, GUARD_CONDITION and SEND_CLAUSE have ITRAN_ counterparts below with
        /// separate values, so the two sets never share an identifier.
        /// </summary>
        public const string ACTION_EXPRESSION = "$property.statechart.action_expression";
        public const string EVENT_ARGS = "$property.statechart.event_args";
        public const string EVENT_NAME = "$property.statechart.event_name";
        public const string GUARD_CONDITION = "$property.statechart.guard_condition";
        public const string SEND_CLAUSE = "$property.statechart.send_clause";
        public const string TARGET_CLASS = "$property.statechart.target_class";
        public const string CONDITION = "$property.statechart.condition";
        /// <summary>
        /// DEF_EVENT_ARGS and DEF_EVENT_NAME are distinct from EVENT_ARGS and EVENT_NAME above.
        /// </summary>
        public const string DEF_EVENT_ARGS = "$property.statechart.def_event_args";
        public const string DEF_EVENT_NAME = "$property.statechart.def_event_name";
        public const string ITRAN_ACTION_EXPRESSION = "$property.statechart.itran_action_expression";
        public const string ITRAN_GUARD_CONDITION = "$property.statechart.itran_guard_condition";
        public const string ITRAN_SEND_CLAUSE = "$property.statechart.itran_send_clause";
    }
}
