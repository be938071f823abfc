/*
 * Resource keys for menu item captions, each value prefixed 'menu_text_'. Being const strings,
 * they are copied into callers when those callers are built.
 */
namespace Elrevia.Together.OpenAPI3.Resources
{
	public struct MenuItemText {
	    public const string DELETE = "menu_text_delete";
	    public const string CUT = "menu_text_cut";
	    public const string COPY = "menu_text_copy";
	    public const string PASTE = "menu_text_paste";
	    public const string RENAME = "menu_text_rename";

        /// <summary>
        /// Entries that open a diagram or source, show an element on a diagram, or add a shortcut.
        /// </summary>
        public const string OPEN_DIAGRAM = "menu_text_open_diagram";
        public const string OPEN_SOURCE = "menu_text_open_source";
        public const string SHOW_ELEMENT_ON_DIAGRAM = "menu_text_show_element_on_diagram";
        public const string ADD_AS_SHORTCUT = "menu_text_add_as_shortcut";

		/// <summary>
		/// Project-wide commands: XMI export, XMI import and documentation generation.
		/// </summary>
		public const string EXPORT_PROJECT_TO_XMI = "menu_text_export_project_to_xmi";
		public const string IMPORT_PROJECT_FFOM_XMI = "menu_text_import_project_from_xmi";
        public const string GENERATE_DOCUMENTATION = "menu_text_generate_documentation";
	

	}
}
