/*
 * Image names ending in 32 for the same five items as the dialog labels. The small-image set names
 * the two diagrams the same way, with 16 in place of 32.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramLargeImages
	{
		public const string CREATE_OBJECT = "object32";
		public const string CREATE_OBJECT_ACTOR = "actor32";
		public const string CREATE_STATEMENT_BLOCK = "statement_block32";

		public const string CREATE_COLLABORATION_DIAGRAM = "collaboration_diagram32";
		public const string CREATE_SEQUENCE_DIAGRAM = "sequence_diagram32";
	}
}
