/*
 * Holds the resource keys for the descriptive text of diagram actions as string constants, mostly
 * under the same constant names as the action ids in DiagramAction and the captions in
 * DiagramMenuItemText. The struct has no instance state. Every member is a compile-time constant,
 * so C# inlines each value into every assembly that references it, and a changed key reaches that
 * assembly only after it is rebuilt. Each value must match a key in the resource data exactly.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct ActionDescriptions {
        // settings which resources to use
        public const string PRINT = "action_description_text_print";
        public const string SAVE_AS_IMAGE = "action_description_text_save_as_image";
        public const string DO_FULL_LAYOUT = "action_description_text_do_full_layout";
        public const string DO_FULL_LAYOUT_FOR_PRINTING = "action_description_text_do_full_layout_for_printing";
        public const string DO_PARTIAL_LAYOUT = "action_description_text_do_partial_layout";
        /// <summary>
        /// This key, like ARRANGE_LINKS, RENAME and the ALIGN_ keys, has no text_ infix, so one
        /// rule cannot turn a constant name into its key; copy each value exactly.
        /// </summary>
        public const string LAYOUT_INNER_SUBSTRUCTURE = "action_description_layout_inner_substructure";
        public const string ARRANGE_LINKS = "action_description_arrange_links";
        public const string DO_ROUTE_ALL_LINKS = "action_description_text_do_route_all_links";
        public const string DO_ROUTE_SEL_LINKS = "action_description_text_do_route_sel_links";
        public const string DO_ROUTE_LINK = "action_description_text_do_route_link";
        public const string OPTIMIZE_ALL_SIZE = "action_description_text_optimize_all_size";
        public const string OPTIMIZE_SELECTED_SIZE = "action_description_text_optimize_selected_size";
        public const string EXPAND_ELEMENT = "action_description_text_expand_element";
        public const string COLLAPSE_ELEMENT = "action_description_text_collapse_element";
        public const string EXPAND_ALL_ELEMENTS = "action_description_text_expand_all_elements";
        public const string COLLAPSE_ALL_ELEMENTS = "action_description_text_collapse_all_elements";
        public const string BRIEF_VIEW = "action_description_text_brief_view";
        public const string BRIEF_VIEW_ALL_ELEMENTS_ON = "action_description_text_brief_view_all_elements_on";
        public const string BRIEF_VIEW_ALL_ELEMENTS_OFF = "action_description_text_brief_view_all_elements_off";
        public const string ZOOM_IN = "action_description_text_zoom_in";
        public const string ZOOM_OUT = "action_description_text_zoom_out";
        public const string TO_ACTUAL_SIZE = "action_description_text_to_actual_size";
        public const string FIT_IN_WINDOW = "action_description_text_fit_in_window";
        public const string DELETE_FROM_VIEW = "action_description_text_delete_from_view";
        public const string DELETE_LINK_POINT = "action_description_text_delete_link_point";
        /// <summary>
        /// ZOOM, LAYOUT and CREATE_NEW have no id of that name in DiagramAction. DiagramActionGroup
        /// does have ZOOM and LAYOUT group constants.
        /// </summary>
        public const string ZOOM = "action_description_text_zoom";
        public const string LAYOUT = "action_description_text_layout";
        public const string CREATE_NEW = "action_description_text_create_new";
        public const string PASTE_SHORTCUT = "action_description_text_paste_shortcut";
        public const string UPDATE_DIAGRAM = "action_description_text_update_diagram";
        public const string SELECT_IN_MODEL_VIEW = "action_description_text_select_in_model_view";
        public const string SELECT_ALL = "action_description_text_select_all";
        public const string ADD_NEW_DIAGRAM = "action_description_text_add_new_diagram";
        public const string HIDE = "action_description_text_hide";
        public const string SHOW_HIDE = "action_description_text_show_hide";
        public const string AGGREGATION = "action_description_text_aggregation";
        public const string COMPOSITION = "action_description_text_composition";
        public const string ASSOCIATION = "action_description_text_association";        
        /// <summary>
        /// RENAME has no counterpart in DiagramAction, and its key ends in _description instead of
        /// repeating the action name.
        /// </summary>
        public const string RENAME = "action_description_rename_description";

        public const string ALIGN_LEFT = "action_description_align_left";
        public const string ALIGN_RIGHT = "action_description_align_right";
        public const string ALIGN_TOP = "action_description_align_top";
        public const string ALIGN_BOTTOM = "action_description_align_bottom";
        /// <summary>
        /// The center keys spell centerx and centery without an underscore, unlike the
        /// DiagramAction ids $align_center_x and $align_center_y.
        /// </summary>
        public const string ALIGN_CENTER_X = "action_description_align_centerx";
        public const string ALIGN_CENTER_Y = "action_description_align_centery";
    }
}
