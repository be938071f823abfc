/*
 * Seven string constants that share the mv_menu_text_ prefix and serve as keys for model view menu
 * item text. The struct carries only constants and has no instance state.
 */
namespace Elrevia.Together.ModelView.Actions
{
	internal struct ModelViewMenuItemText
	{
		public const string OPEN_DIAGRAM = "mv_menu_text_open_diagram";
		public const string OPEN_SOURCE = "mv_menu_text_open_source";
		public const string SHOW_ELEMENT_ON_DIAGRAM = "mv_menu_text_show_element_on_diagram";
		public const string SHOW_LINK_DESTINATION_ON_DIAGRAM = "mv_menu_text_show_link_destination_on_diagram";
		public const string ADD_AS_SHORTCUT = "mv_menu_text_add_as_shortcut";
		public const string RENAME = "mv_menu_text_rename";
		public const string RELOAD_PROJECT = "mv_menu_text_reload_project";
	}
}
