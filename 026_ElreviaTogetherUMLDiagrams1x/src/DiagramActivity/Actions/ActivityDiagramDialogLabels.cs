/*
 * Holds dialog label keys, each 'label_' followed by the action name, for five activity element
 * actions and for the activity diagram itself.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramDialogLabels
	{
		public const string CREATE_ACTIVITY = "label_create_activity";
		public const string CREATE_DECISION = "label_create_decision";
		public const string CREATE_SIGNAL_RECEIPT = "label_create_signal_receipt";
		public const string CREATE_SIGNAL_SEND = "label_create_signal_send";
		public const string CREATE_SWIMLANE = "label_create_swimline";
		public const string CREATE_ACTIVITY_DIAGRAM = "label_create_activity_diagram";

	}
}
