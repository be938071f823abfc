/*
 * Defines the string ids of the basic diagram actions as constants, each a lowercase name prefixed
 * with $. The same constant names recur in ActionDescriptions and DiagramMenuItemText as text
 * resource keys and in the ActionPriorities structs as ordering numbers. An action that needs text
 * and a place in the order therefore has entries in several of these structs under one constant
 * name. Because the values are const, referencing assemblies embed them at compile time.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct DiagramAction {
        /// <summary>
        /// ADD_NEW_DIAGRAM is the only action that also has an image entry, in
        /// DiagramMenuItemImages.
        /// </summary>
        public const string ADD_NEW_DIAGRAM = "$add_new_diagram";
        public const string OPEN_SOURCE = "$open_source";
        public const string GOTO_DEFINITION = "$goto_definition";
        public const string GOTO_DECLARATION = "$goto_declaration";
        /// <summary>
        /// This value starts with GOTO_DECLARATION's value, so a prefix match on $goto_declaration
        /// also matches it. DO_FULL_LAYOUT_FOR_PRINTING and DO_FULL_LAYOUT overlap the same way.
        /// </summary>
        public const string GOTO_DECLARATION_SINGLE = "$goto_declaration_single";
        public const string PRINT = "$print";
        public const string SAVE_AS_IMAGE = "$save_as_image";
        public const string DO_FULL_LAYOUT = "$do_full_layout";
        public const string DO_FULL_LAYOUT_FOR_PRINTING = "$do_full_layout_for_printing";
        public const string DO_PARTIAL_LAYOUT = "$do_partial_layout";
        public const string LAYOUT_INNER_SUBSTRUCTURE = "$layout_inner_substructure";
        
        public const string ARRANGE_LINKS = "$arrange_links";
        public const string DO_ROUTE_ALL_LINKS = "$do_route_all_links";
        public const string DO_ROUTE_SEL_LINKS = "$do_route_sel_links";
        public const string DO_ROUTE_LINK = "$do_route_link";
        public const string OPTIMIZE_ALL_SIZE = "$optimize_all_size";
        public const string OPTIMIZE_SELECTED_SIZE = "$optimize_selected_size";
        public const string EXPAND_ELEMENT = "$expand_element";
        public const string COLLAPSE_ELEMENT = "$collapse_element";
        public const string EXPAND_ALL_ELEMENTS = "$expand_all_elements";
        public const string COLLAPSE_ALL_ELEMENTS = "$collapse_all_elements";
        public const string BRIEF_VIEW = "$brief_view";
        public const string BRIEF_VIEW_ALL_ELEMENTS_ON = "$brief_view_all_elements_on";
        public const string BRIEF_VIEW_ALL_ELEMENTS_OFF = "$brief_view_all_elements_off";
        public const string ZOOM_IN = "$zoom_in";
        public const string ZOOM_OUT = "$zoom_out";
        public const string TO_ACTUAL_SIZE = "$to_actual_size";
        public const string FIT_IN_WINDOW = "$fit_in_window";
        public const string SHORTCUTS = "$shortcuts";
        public const string DELETE_FROM_VIEW = "$delete_from_view";
        public const string DELETE_LINK_POINT = "$delete_link_point";
        public const string PASTE_SHORTCUT = "$paste_shortcut";
        public const string HYPERLINKS = "$hyperlinks";
        /// <summary>
        /// The value says hyperlink in the singular while the constant says HYPERLINKS, so use the
        /// constant rather than a string built from its name.
        /// </summary>
        public const string HYPERLINKS_TO_NEW_DIAGRAM = "$hyperlink_to_new_diagram";
        /// <summary>
        /// This is the only id here that contains a dot: it is the value of HYPERLINKS followed by
        /// .dynamic.
        /// </summary>
        public const string HYPERLINKS_DYNAMIC = "$hyperlinks.dynamic";
        public const string IMPORT_CLASS = "$import_class";    
        public const string UNLINK_CLASS = "$unlink_class";    
        public const string UPDATE_DIAGRAM = "$update_diagram";
        public const string HIDE = "$hide";
        public const string SHOW_HIDE = "$show_hide";
        public const string SELECT_ALL = "$select_all";
        public const string NAVIGATE_TO_ELEMENT = "$navigate_to_element";

        public const string ALIGN_LEFT = "$align_left";
        public const string ALIGN_RIGHT = "$align_right";
        public const string ALIGN_TOP = "$align_top";
        public const string ALIGN_BOTTOM = "$align_bottom";
        public const string ALIGN_CENTER_X = "$align_center_x";
        public const string ALIGN_CENTER_Y = "$align_center_y";

		public const string FIND = "$find";
        /// <summary>
        /// FAKE_EDIT_INPLACE has no entry in the text, image or priority structs.
        /// </summary>
        public const string FAKE_EDIT_INPLACE = "$fake_edit_inplace";
    }
}
