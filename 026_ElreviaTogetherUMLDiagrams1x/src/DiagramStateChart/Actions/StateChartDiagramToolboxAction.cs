/*
 * Identifies statechart toolbox actions, every value prefixed '$diagram.statechart.tbx.'.
 * CREATE_OBJECT and CREATE_TRANSITION_LINK sit alongside the element actions; the struct is
 * internal, so other assemblies cannot reference these constants.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct StateChartDiagramToolboxAction
    {
       public const string CREATE_STATE = "$diagram.statechart.tbx.create_state";
       public const string CREATE_START = "$diagram.statechart.tbx.create_start";
       public const string CREATE_END = "$diagram.statechart.tbx.create_end";
       public const string CREATE_HISTORY = "$diagram.statechart.tbx.create_history";
       public const string CREATE_HFORK = "$diagram.statechart.tbx.create_hfork";
       public const string CREATE_VFORK = "$diagram.statechart.tbx.create_vfork";
       public const string CREATE_OBJECT = "$diagram.statechart.tbx.create_object";
       public const string CREATE_TRANSITION_LINK = "$diagram.statechart.tbx.create_transition_link";
    }
}
