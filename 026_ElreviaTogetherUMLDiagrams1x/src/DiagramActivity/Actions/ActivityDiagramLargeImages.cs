/*
 * Names large images, all ending in '32', for the same five element actions and the diagram as the
 * dialog labels.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramLargeImages
	{
		public const string CREATE_ACTIVITY = "activity32";
		public const string CREATE_DECISION = "decision32";
		public const string CREATE_SIGNAL_RECEIPT = "signal_receipt32";
		public const string CREATE_SIGNAL_SEND = "signal_send32";
		public const string CREATE_SWIMLANE = "swimlane32";
		public const string CREATE_ACTIVITY_DIAGRAM = "activity_diagram32";

	}
}
