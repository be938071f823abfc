/*
 * Resource keys for toolbox item text, prefixed tb_text_. The link keys use the words delivery and
 * return_message, matching the toolbox action ids, so a key cannot be derived from the constant's
 * name.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramToolboxText
	{
		public const string CREATE_OBJECT = "tb_text_create_object";
		public const string CREATE_OBJECT_ACTOR = "tb_text_create_object_actor";
		public const string CREATE_MESSAGE_LINK = "tb_text_create_message_link";
		public const string CREATE_SELF_MESSAGE_LINK = "tb_text_create_self_message_link";
		public const string CREATE_DELIVERED_MESSAGE_LINK = "tb_text_create_delivery_message_link";
		public const string CREATE_RETURN_LINK = "tb_text_create_return_message_link";
		public const string CREATE_STATEMENT_BLOCK = "tb_text_create_statement_block";
	}
}
