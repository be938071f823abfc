/*
 * Lists the keys that describe actions. The CREATE_* entries are for new types and members, and
 * the ADD_* entries are for adding members to an existing element. Most values are
 * "action_description_" followed by the action's name. Many of the same constant names also appear
 * in ClassDiagramMenuItemText and ClassDiagramMenuItemImage, so an action's description, text and
 * image keys stay parallel when they are kept in step.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
	/// <summary>
	/// This struct is public, unlike ClassDiagramAction, so code outside this assembly can read
	/// these keys.
	/// </summary>
	public struct ClassDiagramActionDescription
	{
		public const string CREATE_PACKAGE = "action_description_create_package";
		public const string CREATE_CLASS = "action_description_create_class";
		public const string CREATE_INTERFACE = "action_description_create_interface";
		public const string CREATE_STRUCT = "action_description_create_struct";
		public const string CREATE_ENUM = "action_description_create_enum";
		public const string CREATE_DELEGATE = "action_description_create_delegate";
		public const string CREATE_DELEGATE_AS_FUNCTION = "action_description_create_delegate_as_function";
		public const string CREATE_EVENT = "action_description_create_event";
		public const string CREATE_TYPEDEF = "action_description_create_typedef";
		public const string CREATE_OPERATION = "action_description_create_operation";
		public const string CREATE_PROCEDURE = "action_description_create_procedure";
		public const string CREATE_CONSTRUCTOR = "action_description_create_constructor";
		public const string CREATE_DESTRUCTOR = "action_description_create_destructor";
		public const string CREATE_ATTRIBUTE = "action_description_create_attribute";
		public const string CREATE_PROPERTY = "action_description_create_property";
		public const string CREATE_INDEXER = "action_description_create_indexer";
		public const string CREATE_ENUMVALUE = "action_description_create_enumvalue";
		public const string CREATE_MODULE = "action_description_create_module";

		/// <summary>
		/// The ADD_* block covers five member kinds: operation, subroutine, attribute, property and
		/// enum value.
		/// </summary>
		public const string ADD_OPERATION = "action_description_add_operation";
		public const string ADD_SUBROUTINE = "action_description_add_subroutine";
		public const string ADD_ATTRIBUTE = "action_description_add_attribute";
		public const string ADD_PROPERTY = "action_description_add_property";
		public const string ADD_ENUM_VALUE = "action_description_add_enum_value";
		public const string CREATE_CLASS_DIAGRAM = "action_description_add_class_diagram";
	}
}
