/*
 * Gives menu images for five activity elements, with values that match the first five entries of
 * ActivityDiagramSmallImages exactly.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramMenuItemImages
	{
			public const string CREATE_ACTIVITY = "tb_activity16";
			public const string CREATE_DECISION = "tb_decision16";
			public const string CREATE_SIGNAL_RECEIPT = "tb_signalreceipt16";
			public const string CREATE_SIGNAL_SEND = "tb_signalsend16";
			public const string CREATE_SWIMLANE = "tb_swimlane16";
	}
}
