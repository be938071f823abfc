/*
 * Resource keys for menu item text, grouped like the action ids: creation, view and operation
 * commands, branching, class commands, operation navigation, and links. Two prefixes appear, text_
 * and dcm_menu_text_, so a key must be copied whole rather than built from the constant's name.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramMenuItemText
	{
		public const string CREATE_OBJECT = "text_create_object";
		public const string CREATE_OBJECT_ACTOR = "text_create_object_actor";
		public const string CREATE_STATEMENT_BLOCK = "text_create_statement_block";

		public const string SHOW_AS_SEQUENCE = "dcm_menu_text_show_as_sequence";
		public const string SHOW_AS_COLLABORATION = "dcm_menu_text_show_as_collaboration";
		/// <summary>
		/// Keys ending in _GROUP have no matching single action id. They sit beside group ids of
		/// InteractionDiagramActionGroup such as CHOOSE_OPERATION and CHOOSE_BRANCHING_ANCHOR.
		/// </summary>
		public const string CHOOSE_OPERATION_GROUP = "dcm_menu_text_choose_operation_group";
		public const string CHOOSE_OPERATION = "dcm_menu_text_choose_operation";
		public const string UNLINK_OPERATION = "dcm_menu_text_unlink_operation";
		public const string ADD_OPERATION = "dcm_menu_text_add_operation";
		public const string ADD_CONSTRUCTOR = "dcm_menu_text_add_constructor";
		public const string ADD_DESTRUCTOR = "dcm_menu_text_add_destructor";

		public const string CHOOSE_BRANCHING_ANCHOR_GROUP = "dcm_menu_text_choose_branching_anchor_group";
		public const string BRANCH_WITH_PREV = "dcm_menu_text_branch_with_prev";
		public const string BRANCH_WITH_NONE = "dcm_menu_text_branch_with_none";
		public const string EDIT_CONDITION = "dcm_menu_text_edit_condition";

		public const string IMPORT_CLASS = "text_import_class";
		public const string UNLINK_CLASS = "text_unlink_class";
		public const string GOTO_CLASS = "text_goto_class";
		public const string CHOOSE_CLASS_GROUP = "text_choose_class_group";
		public const string CHOOSE_CLASS = "text_choose_class";
		public const string CREATE_CLASS = "text_create_class";
		public const string CREATE_INTERFACE = "text_create_interface";
		public const string CREATE_STRUCT = "text_create_struct";
		public const string CREATE_MODULE = "text_create_module";
		/// <summary>
		/// These operation navigation keys use the dcm_menu_text_ prefix, although they sit among
		/// the text_ class keys.
		/// </summary>
		public const string GO_TO_OPERATION = "dcm_menu_text_go_to_operation";
		public const string SELECT_OPERATION = "dcm_menu_text_select_operation";

		public const string CREATE_MESSAGE_LINK = "dcm_menu_text_create_message_link";
		/// <summary>
		/// This key spells delivered, unlike the toolbox and description keys, which spell
		/// delivery, so the key sets are not interchangeable.
		/// </summary>
		public const string CREATE_DELIVERED_MESSAGE_LINK = "dcm_menu_text_create_delivered_message_link";
		public const string CREATE_ASSOCIATION_LINK = "dcm_menu_text_create_association_link";
		public const string CREATE_AGGREGATES_LINK = "dcm_menu_text_create_aggregates_link";
	}
}
