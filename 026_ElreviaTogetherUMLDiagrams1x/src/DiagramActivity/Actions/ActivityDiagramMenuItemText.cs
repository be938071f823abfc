/*
 * Holds menu text keys, each 'text_' followed by the action name, for five activity element
 * actions; unlike the common menu keys, they lack the 'menu_' prefix.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramMenuItemText
	{
		public const string CREATE_ACTIVITY = "text_create_activity";
		public const string CREATE_DECISION = "text_create_decision";
		public const string CREATE_SIGNAL_RECEIPT = "text_create_signal_receipt";
		public const string CREATE_SIGNAL_SEND = "text_create_signal_send";
		public const string CREATE_SWIMLANE = "text_create_swimline";
	}
}
