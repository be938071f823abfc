/*
 * Names small images for activity actions: the five element images shared with the menu, plus one
 * image for the diagram and one for the object flow link.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramSmallImages
	{
		public const string CREATE_ACTIVITY = "tb_activity16";
		public const string CREATE_DECISION = "tb_decision16";
		public const string CREATE_SIGNAL_RECEIPT = "tb_signalreceipt16";
		public const string CREATE_SIGNAL_SEND = "tb_signalsend16";
		public const string CREATE_SWIMLANE = "tb_swimlane16";
		public const string CREATE_ACTIVITY_DIAGRAM = "activity_diagram16";
		public const string CREATE_OBJECTFLOW_LINK = "tb_objectflow_link16";

	}
}
