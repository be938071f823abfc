/*
 * Identifies the activity toolbox actions with '$diagram.activity.tbx.' keys, one for each rank in
 * ActivityDiagramToolbarPriorities, covering nodes, forks, swimlane and the transition and object
 * flow links.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramToolboxAction
	{
		public const string CREATE_ACTIVITY = "$diagram.activity.tbx.create_activity";
		public const string CREATE_DECISION = "$diagram.activity.tbx.create_decision";
		public const string CREATE_SIGNAL_RECEIPT = "$diagram.activity.tbx.create_signal_receipt";
		public const string CREATE_SIGNAL_SEND = "$diagram.activity.tbx.create_signal_send";
		public const string CREATE_SWIMLANE = "$diagram.activity.tbx.create_swimline";
		public const string CREATE_STATE = "$diagram.activity.tbx.create_state";
		public const string CREATE_START = "$diagram.activity.tbx.create_start";
		public const string CREATE_END = "$diagram.activity.tbx.create_end";
		public const string CREATE_HISTORY = "$diagram.activity.tbx.create_history";
		public const string CREATE_HFORK = "$diagram.activity.tbx.create_hfork";
		public const string CREATE_VFORK = "$diagram.activity.tbx.create_vfork";
		public const string CREATE_OBJECT = "$diagram.activity.tbx.create_object";
		/// <summary>
		/// These two link actions come last in the toolbar ranks, at 70 and 75.
		/// </summary>
		public const string CREATE_TRANSITION_LINK = "$diagram.activity.tbx.create_transition_link";
		public const string CREATE_OBJECTFLOW_LINK = "$diagram.activity.tbx.create_objectflow_link";
	}
}
