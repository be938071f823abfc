/*
 * Holds pseudostate kind values and state-chart editor IDs, both internal to the assembly. The
 * kind values are plain "kind_<name>" strings, while the editor IDs use the
 * "$property.statechart20." prefix.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Properties
{
     internal struct PseudoStateKindValues
    {
        /// <summary>
        /// There are eight kinds, each "kind_" followed by a camel-case name. There are no "$" or
        /// version tags, so these differ in form from the action and property IDs elsewhere.
        /// </summary>
        public const string ENTRY_POINT = "kind_entryPoint";
        public const string EXIT_POINT = "kind_exitPoint";
        public const string INITIAL = "kind_initial";
        public const string TERMINATE = "kind_terminate";
        public const string DEEP_HISTORY = "kind_deepHistory";
        public const string SHALLOW_HISTORY = "kind_shallowHistory";
        public const string FORK = "kind_fork";
        public const string JOIN = "kind_join";
    }

    internal struct StateChartEditors
    {
        public const string KIND_EDITOR = "$property.statechart20.kind_editor";
        public const string TRANSITION_KIND_EDITOR = "$property.statechart20.transition_kind_editor";
        /// <summary>
        /// Three state-machine editors share the "statemachine_" segment and differ only in their
        /// final word: ancestor, chooser and context. SPECIFICATION_EDITOR's value also contains
        /// "statemachine_" even though its member name does not.
        /// </summary>
        public const string STATEMACHINE_ANCESTOR_EDITOR = "$property.statechart20.statemachine_ancestor_editor";
        public const string STATEMACHINE_CHOOSER = "$property.statechart20.statemachine_chooser";
        public const string STATEMACHINE_CONTEXT_EDITOR = "$property.statechart20.statemachine_context_editor";
        public const string SPECIFICATION_EDITOR = "$property.statechart20.statemachine_specification_editor";
        public const string ENTRY_EDITOR = "$property.statechart20.entry_editor";
        public const string EXIT_EDITOR = "$property.statechart20.exit_editor";
    }
}
