/*
 * Identifiers of toolbox actions, using the $diagram.interaction.tbx. prefix. Unlike the other
 * action sets in this namespace, this struct is public.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	public struct InteractionDiagramTolboxAction
	{
		public const string CREATE_OBJECT = "$diagram.interaction.tbx.create_object";
		public const string CREATE_OBJECT_ACTOR = "$diagram.interaction.tbx.create_object_actor";
		public const string CREATE_MESSAGE_LINK = "$diagram.interaction.tbx.create_message_link";
		public const string CREATE_SELF_MESSAGE_LINK = "$diagram.interaction.tbx.create_self_message_link";
		/// <summary>
		/// The value reads create_delivery_message_link, which matches ActionDescriptions and the
		/// toolbox text key rather than the constant's name.
		/// </summary>
		public const string CREATE_DELIVERED_MESSAGE_LINK = "$diagram.interaction.tbx.create_delivery_message_link";
		public const string CREATE_RETURN_LINK = "$diagram.interaction.tbx.create_return_message_link";
		public const string CREATE_ASSOCIATION_LINK = "$diagram.interaction.tbx.create_association_link";
		public const string CREATE_AGGREGATES_LINK = "$diagram.interaction.tbx.create_aggregates_link";
		public const string CREATE_STATEMENT_BLOCK = "$diagram.interaction.tbx.create_statement_block";
	}
}
