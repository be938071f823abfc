/*
 * Small image names for toolbox entries and commands, mostly tb_ names ending in 16. The two
 * diagram images match the large set, with 16 in place of 32.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramSmallImages
	{
		public const string CREATE_OBJECT = "tb_object16";
		public const string CREATE_OBJECT_ACTOR = "tb_actor16";
		public const string CREATE_MESSAGE_LINK = "tb_message_link16";
		public const string CREATE_SELF_MESSAGE_LINK = "tb_self_message_link16";
		public const string CREATE_DELIVERED_MESSAGE_LINK = "tb_delivered_message_link16";
		public const string CREATE_RETURN_LINK = "tb_return_link16";
		public const string CREATE_STATEMENT_BLOCK = "tb_statement_block16";
		public const string CREATE_COLLABORATION_DIAGRAM = "collaboration_diagram16";
		public const string CREATE_SEQUENCE_DIAGRAM = "sequence_diagram16";

		/// <summary>
		/// All three add commands share the one image name tb_operation16, so giving one its own
		/// image means changing only that constant.
		/// </summary>
		public const string ADD_CONSTRUCTOR = "tb_operation16";
		public const string ADD_DESTRUCTOR = "tb_operation16";
		public const string ADD_OPERATION = "tb_operation16";
	}
}
