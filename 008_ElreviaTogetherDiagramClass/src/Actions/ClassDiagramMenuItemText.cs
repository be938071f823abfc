/*
 * Holds the keys for menu item text. These cover create, add, navigation and model-view selection
 * actions, and each value starts with "text_" except the group entry at the end.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
	/// <summary>
	/// This struct is public, so these keys can be read from outside this assembly.
	/// </summary>
	public struct ClassDiagramMenuItemText
	{
		public const string CREATE_PACKAGE = "text_create_package";
		public const string CREATE_CLASS = "text_create_class";
		public const string CREATE_INTERFACE = "text_create_interface";
		public const string CREATE_STRUCT = "text_create_struct";
		public const string CREATE_ENUM = "text_create_enum";
		public const string CREATE_DELEGATE = "text_create_delegate";
		public const string CREATE_DELEGATE_AS_FUNCTION = "text_create_delegate_as_function";
		public const string CREATE_EVENT = "text_create_event";
		public const string CREATE_OPERATION = "text_create_operation";
		public const string CREATE_PROCEDURE = "text_create_procedure";
		public const string CREATE_TYPEDEF = "text_create_typedef";
		public const string CREATE_SUBROUTINE = "text_create_subrotine";
		public const string CREATE_CONSTRUCTOR = "text_create_constructor";
		public const string CREATE_DESTRUCTOR = "text_create_destructor";
		public const string CREATE_ATTRIBUTE = "text_create_attribute";
		public const string CREATE_PROPERTY = "text_create_property";
		public const string CREATE_INDEXER = "text_create_indexer";
		public const string CREATE_ENUMVALUE = "text_create_enumvalue";
		public const string CREATE_MODULE = "text_create_module";
		/// <summary>
		/// The two GOTO_* texts pair with the GOTO_DEFINITION and GOTO_DECLARATION image names in
		/// ClassDiagramMenuItemImage.
		/// </summary>
		public const string GOTO_DEFINITION = "text_goto_definition";
		public const string GOTO_DECLARATION = "text_goto_declaration";
		/// <summary>
		/// Pairs with the SELECT_CLASS_IN_MODEL_VIEW action id in ClassDiagramAction.
		/// </summary>
		public const string SELECT_CLASS_IN_MODEL_VIEW = "text_select_class_in_model_view";
		/// <summary>
		/// These ADD_* texts mirror the member ADD_* ids in ClassDiagramAction, with ADD_SUBROUTINE
		/// where that struct has ADD_PROCEDURE.
		/// </summary>
		public const string ADD_OPERATION = "text_add_operation";
		public const string ADD_SUBROUTINE = "text_add_subroutine";
		public const string ADD_ATTRIBUTE = "text_add_attribute";
		public const string ADD_PROPERTY = "text_add_property";
		public const string ADD_CONSTRUCTOR = "text_add_constructor";
		public const string ADD_EVENT = "text_add_event";
		public const string ADD_INDEXER = "text_add_indexer";
		public const string ADD_ENUM_VALUE = "text_add_enum_value";
		public const string CREATE_CLASS_DIAGRAM = "text_add_class_diagram";

		/// <summary>
		/// Text key for the group whose id is "$diagram.class.elements" in ClassDiagramActionGroup.
		/// This key drops the "$" and takes a "menu_text_" prefix.
		/// </summary>
		public const string SC_CLASS_DIAGRAM_ELEMENTS = "menu_text_diagram.class.elements";
	}
}
