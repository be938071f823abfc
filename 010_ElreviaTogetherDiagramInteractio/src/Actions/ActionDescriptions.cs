/*
 * String keys for the descriptions of the diagram's actions, in five groups: object and statement
 * block creation, view and operation commands, branching, class commands, and link creation. Each
 * value is a lookup key made of action_description_ and a name, not display text.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Being const, each value is compiled into the code that reads it, so a changed value takes
	/// effect only where that code is rebuilt.
	/// </summary>
	internal struct ActionDescriptions
	{
		public const string CREATE_OBJECT = "action_description_create_object";
		public const string CREATE_OBJECT_ACTOR = "action_description_create_object_actor";
		public const string CREATE_STATEMENT_BLOCK = "action_description_create_statement_block";

		public const string SHOW_AS_SEQUENCE = "action_description_show_as_sequence";
		public const string SHOW_AS_COLLABORATION = "action_description_show_as_collaboration";
		public const string CHOOSE_OPERATION = "action_description_choose_operation";
		public const string UNLINK_OPERATION = "action_description_unlink_operation";
		public const string ADD_OPERATION = "action_description_add_operation";
		public const string ADD_CONSTRUCTOR = "action_description_add_constructor";
		public const string ADD_DESTRUCTOR = "action_description_add_destructor";

		/// <summary>
		/// Keys for the two branch choices, prev and none, and for editing a condition.
		/// </summary>
		public const string BRANCH_WITH_PREV = "action_description_branch_with_prev";
		public const string BRANCH_WITH_NONE = "action_description_branch_with_none";
		public const string EDIT_CONDITION = "action_description_edit_condition";

		public const string IMPORT_CLASS = "action_description_import_class";
		public const string UNLINK_CLASS = "action_description_unlink_class";
		public const string GOTO_CLASS = "action_description_goto_class";
		public const string CHOOSE_CLASS = "action_description_choose_class";
		public const string CREATE_CLASS = "action_description_create_class";
		public const string CREATE_INTERFACE = "action_description_create_interface";
		public const string CREATE_STRUCT = "action_description_create_struct";
		public const string CREATE_MODULE = "action_description_create_module";
		public const string CREATE_COLLABORATION_DIAGRAM = "action_description_create_collaboration_diagram";
		public const string CREATE_SEQUENCE_DIAGRAM = "action_description_create_sequence_diagram";

		public const string CREATE_MESSAGE_LINK = "action_description_create_message_link";
		public const string CREATE_SELF_MESSAGE_LINK = "action_description_create_self_message_link";
		/// <summary>
		/// The value ends in delivery_message_link while the name says DELIVERED, so a lookup must
		/// use the value as written. The toolbox action and toolbox text keys use the same
		/// spelling.
		/// </summary>
		public const string CREATE_DELIVERED_MESSAGE_LINK = "action_description_create_delivery_message_link";
		public const string CREATE_RETURN_LINK = "action_description_create_return_message_link";
		public const string CREATE_ASSOCIATION_LINK = "action_description_create_association_link";
		public const string CREATE_AGGREGATES_LINK = "action_description_create_aggregates_link";
	}
}
