/*
 * Holds description keys for the activity diagram's create actions, each mostly
 * 'action_description_' followed by the action name.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActionDescriptions
	{
		public const string CREATE_ACTIVITY = "action_description_create_activity";
		public const string CREATE_DECISION = "action_description_create_decision";
		public const string CREATE_SIGNAL_RECEIPT = "action_description_create_signal_receipt";
		public const string CREATE_SIGNAL_SEND = "action_description_create_signal_send";
		/// <summary>
		/// The text keys in this folder share the 'swimline' spelling, while the image names use
		/// 'swimlane', so keep each group consistent with itself.
		/// </summary>
		public const string CREATE_SWIMLANE = "action_description_create_swimline";
		public const string CREATE_OBJECTFLOW_LINK = "action_description_create_objectflow_link";
		public const string CREATE_ACTIVITY_DIAGRAM = "action_description_create_activity_diagram";
	}
}
