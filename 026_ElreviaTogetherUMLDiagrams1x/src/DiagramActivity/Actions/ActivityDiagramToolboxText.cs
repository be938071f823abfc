/*
 * Holds toolbox text keys, each 'tb_text_' followed by the action name, for five element actions
 * and the object flow link, using the same prefix as DiagramToolboxText.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramToolboxText
	{
		public const string CREATE_ACTIVITY = "tb_text_create_activity";
		public const string CREATE_DECISION = "tb_text_create_decision";
		public const string CREATE_SIGNAL_RECEIPT = "tb_text_create_signal_receipt";
		public const string CREATE_SIGNAL_SEND = "tb_text_create_signal_send";
		public const string CREATE_SWIMLANE = "tb_text_create_swimline";
		public const string CREATE_OBJECTFLOW_LINK = "tb_text_create_objectflow_link";
	}
}
