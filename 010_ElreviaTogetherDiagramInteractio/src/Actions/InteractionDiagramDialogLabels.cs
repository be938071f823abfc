/*
 * Resource keys for the dialog labels of the three creatable elements and the two diagram kinds,
 * each prefixed label_. The actor key drops the word object.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{

	internal struct InteractionDiagramDialogLabels
	{
		public const string CREATE_OBJECT = "label_create_object";
		public const string CREATE_OBJECT_ACTOR = "label_create_actor";
		public const string CREATE_STATEMENT_BLOCK = "label_create_statement_block";

		public const string CREATE_COLLABORATION_DIAGRAM = "label_create_collaboration_diagram";
		public const string CREATE_SEQUENCE_DIAGRAM = "label_create_sequence_diagram";
	}

}
