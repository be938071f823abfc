/*
 * Holds the keys for state chart properties as compile-time string constants, each starting with
 * "$property.statechart20.", for state kinds, state activities, transitions and state machines.
 * Being const, each value is copied into any code that reads it, so editing a string changes the
 * key there only after that code is rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Properties {
	internal struct StateChartProperties {
		public const string KIND = "$property.statechart20.kind";
		public const string ORTHOGONAL = "$property.statechart20.orthogonal";
		public const string SIMPLE = "$property.statechart20.simple";
		public const string SUBMACHINE_STATE = "$property.statechart20.submachineState";
		public const string COMPOSITE = "$property.statechart20.composite";
		/// <summary>
		/// The exit, entry and do activity keys end in the activity name, written in camelCase.
		/// </summary>
		public const string EXIT_ACTIVITY = "$property.statechart20.exitActivity";
		public const string ENTRY_ACTIVITY = "$property.statechart20.entryActivity";
		public const string DO_ACTIVITY = "$property.statechart20.doActivity";
		/// <summary>
		/// The effect and kind keys use an underscore suffix, while the trigger and guard keys use
		/// a plain word.
		/// </summary>
		public const string TRANSITION_EFFECT = "$property.statechart20.transition_effect";
		public const string TRIGGER = "$property.statechart20.trigger";
		public const string TRANSITION_KIND = "$property.statechart20.transition_kind";
		public const string GUARD = "$property.statechart20.guard";
		public const string STATE_INVARIANT = "$property.statechart20.stateInvariant";
		public const string SUBMACHINE = "$property.statechart20.submachine";
		public const string DEFERRABLE_TRIGGER = "$property.statechart20.deferrableTrigger";
		/// <summary>
		/// The context and extends keys carry a statemachine_ segment.
		/// </summary>
		public const string STATEMACHINE_CONTEXT = "$property.statechart20.statemachine_context";
		public const string STATEMACHINE_EXTENDS = "$property.statechart20.statemachine_extends";
		public const string REENTRANT = "$property.statechart20.reentrant";
		public const string SPECIFICATION = "$property.statechart20.specification";
		public const string PARAMETERS = "$property.statechart20.parameters";
		public const string ENTRY = "$property.statechart20.entry";
		public const string EXIT = "$property.statechart20.exit";
	}
}
