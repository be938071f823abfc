/*
 * Maps create, navigation and class or interface actions to the names of their menu images.
 * Several constants share one image: every operation-like member uses "tb_operation16", and both
 * delegate entries use "t_delegate". Most of these names are also registered as GreenSmall images
 * in ResourcesExtensionProvider.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
	public struct ClassDiagramMenuItemImage
	{
		public const string CREATE_PACKAGE = "tb_package16";
		public const string CREATE_CLASS = "tb_class16";
		public const string CREATE_INTERFACE = "t_interface";
		public const string CREATE_STRUCT = "t_structure";
		public const string CREATE_ENUM = "t_enum";
		public const string CREATE_MODULE = "tb_module16";
		public const string CREATE_DELEGATE = "t_delegate";
		/// <summary>
		/// Uses the same image as CREATE_DELEGATE, so the two delegate menu items show the same
		/// icon.
		/// </summary>
		public const string CREATE_DELEGATE_AS_FUNCTION = "t_delegate";
		public const string CREATE_EVENT = "t_event";
		public const string CREATE_OPERATION = "tb_operation16";
		public const string CREATE_PROCEDURE = "tb_operation16";
		public const string CREATE_CONSTRUCTOR = "tb_operation16";
		public const string CREATE_DESTRUCTOR = "tb_operation16";
		public const string CREATE_ATTRIBUTE = "tb_attribute16";
		public const string CREATE_PROPERTY = "tb_property16";
		public const string CREATE_ENUMVALUE = "t_enumitem";
		public const string CREATE_INDEXER = "tb_indexer16";
		/// <summary>
		/// CLASS, SC_CLASS and CREATE_CLASS all hold "tb_class16".
		/// </summary>
		public const string CLASS = "tb_class16";
		/// <summary>
		/// INTERFACE and SC_INTERFACE hold "tb_interface16", which is a different name from the
		/// "t_interface" held by CREATE_INTERFACE.
		/// </summary>
		public const string INTERFACE = "tb_interface16";
		public const string SC_CLASS = "tb_class16";
		public const string SC_INTERFACE = "tb_interface16";
		public const string OPERATION = "tb_operation16";
		public const string CREATE_TYPEDEF = "t_typedef";
		public const string CREATE_CLASS_DIAGRAM = "class_diagram16";
		// action image for Goto Definition
		public const string GOTO_DEFINITION = "t_goto_definition";
		// action image for Goto Declaration
		public const string GOTO_DECLARATION = "t_goto_declaration";
	}
}
