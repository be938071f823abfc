/*
 * Holds the resource keys for menu and tool captions, each prefixed menu_text_. Constant names
 * match those in DiagramAction and ActionDescriptions where both exist. The struct is internal, so
 * only this assembly can reference these keys, and as consts their values are inlined at each use.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    // used to set shortcut menu texts
    // and tool texts
    
    internal struct DiagramMenuItemText {
        // settings which resources to use
        public const string CREATE_NOTE = "menu_text_create_note";
        /// <summary>
        /// CREATE_NOTE and CREATE_OBJECT have no DiagramAction id. Their names match the NOTE and
        /// OBJECT group constants in DiagramActionGroup.
        /// </summary>
        public const string CREATE_OBJECT = "menu_text_create_object";
        /// <summary>
        /// The print and save-as-image keys mirror the ActionDescriptions pair, with the menu_text_
        /// prefix in place of action_description_text_.
        /// </summary>
        public const string PRINT = "menu_text_print";
        public const string SAVE_AS_IMAGE = "menu_text_save_as_image";
        public const string DO_FULL_LAYOUT = "menu_text_do_full_layout";
        public const string DO_FULL_LAYOUT_FOR_PRINTING = "menu_text_do_full_layout_for_printing";
        public const string DO_PARTIAL_LAYOUT = "menu_text_do_partial_layout";
        public const string LAYOUT_INNER_SUBSTRUCTURE = "menu_text_layout_inner_substructure";

        public const string ARRANGE_LINKS = "menu_text_arrange_links";
        public const string DO_ROUTE_ALL_LINKS = "menu_text_do_route_all_links";
        public const string DO_ROUTE_SEL_LINKS = "menu_text_do_route_sel_links";
        public const string DO_ROUTE_LINK = "menu_text_do_route_link";
        public const string OPTIMIZE_ALL_SIZE = "menu_text_optimize_all_size";
        public const string OPTIMIZE_SELECTED_SIZE = "menu_text_optimize_selected_size";
        public const string EXPAND_ELEMENT = "menu_text_expand_element";
        public const string COLLAPSE_ELEMENT = "menu_text_collapse_element";
        public const string EXPAND_ALL_ELEMENTS = "menu_text_expand_all_elements";
        public const string COLLAPSE_ALL_ELEMENTS = "menu_text_collapse_all_elements";
        public const string BRIEF_VIEW = "menu_text_brief_view";
        public const string BRIEF_VIEW_ALL_ELEMENTS_ON = "menu_text_brief_view_all_elements_on";
        public const string BRIEF_VIEW_ALL_ELEMENTS_OFF = "menu_text_brief_view_all_elements_off";
        public const string ZOOM_IN = "menu_text_zoom_in";
        public const string ZOOM_OUT = "menu_text_zoom_out";
        public const string TO_ACTUAL_SIZE = "menu_text_to_actual_size";
        public const string FIT_IN_WINDOW = "menu_text_fit_in_window";
        public const string DELETE_FROM_VIEW = "menu_text_delete_from_view";
        public const string DELETE_LINK_POINT = "menu_text_delete_link_point";
        public const string ZOOM = "menu_text_zoom";
        public const string LAYOUT = "menu_text_layout";
        public const string CREATE_NEW = "menu_text_create_new";
        public const string PASTE_SHORTCUT = "menu_text_paste_shortcut";
        public const string UPDATE_DIAGRAM = "menu_text_update_diagram";
        public const string SELECT_IN_MODEL_VIEW = "menu_text_select_in_model_view";
        /// <summary>
        /// NAVIGATE_TO_ELEMENT has an id in DiagramAction but no entry in ActionDescriptions, so
        /// only its caption key exists.
        /// </summary>
        public const string NAVIGATE_TO_ELEMENT = "menu_text_navigate_to_element";
        public const string SELECT_ALL = "menu_text_select_all";
        public const string ADD_NEW_DIAGRAM = "menu_text_add_new_diagram";
        public const string HIDE = "menu_text_hide";
        public const string SHOW_HIDE = "menu_text_show_hide";
        /// <summary>
        /// LINK_TYPE and ALIGNMENT match group constants in DiagramActionGroup, not action ids in
        /// DiagramAction.
        /// </summary>
        public const string LINK_TYPE = "menu_text_link_type";
        public const string ALIGNMENT = "menu_text_alignment";
        public const string ALIGN_LEFT = "menu_text_align_left";
        public const string ALIGN_RIGHT = "menu_text_align_right";
        public const string ALIGN_TOP = "menu_text_align_top";
        public const string ALIGN_BOTTOM = "menu_text_align_bottom";
        /// <summary>
        /// As in ActionDescriptions, these keys spell centerx and centery without the underscore
        /// used in DiagramAction's $align_center_x.
        /// </summary>
        public const string ALIGN_CENTER_X = "menu_text_align_centerx";
        public const string ALIGN_CENTER_Y = "menu_text_align_centery";

        /// <summary>
        /// Captions exist for GOTO_DEFINITION and GOTO_DECLARATION but not for
        /// GOTO_DECLARATION_SINGLE or OPEN_SOURCE, which both have ids in DiagramAction.
        /// </summary>
        public const string GOTO_DEFINITION = "menu_text_goto_definition";
        public const string GOTO_DECLARATION = "menu_text_goto_declaration";
    }
}
