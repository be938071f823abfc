/*
 * Lists menu text keys for diagram commands and shared create actions, each 'menu_text_' followed
 * by the constant name in lowercase. The keys cover notes, images and objects, printing and saving
 * as an image, layout and link routing, size optimisation and zoom, selection and visibility, the
 * three link types and the link create commands.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	public struct DiagramMenuItemText
	{
		/// <summary>
		/// These four create keys share their constant names with the entries in
		/// DiagramMenuItemImages.
		/// </summary>
		public const string CREATE_NOTE = "menu_text_create_note";
		public const string CREATE_IMAGE_NODE = "menu_text_create_image_node";
		public const string CREATE_IMAGE_POINT = "menu_text_create_image_point";
		public const string CREATE_OBJECT = "menu_text_create_object";
		public const string PRINT = "menu_text_print";
		public const string SAVE_AS_IMAGE = "menu_text_save_as_image";
		/// <summary>
		/// The three layout keys cover full layout, full layout for printing and partial layout,
		/// and the three routing keys after them cover all links, the selected links and a single
		/// link.
		/// </summary>
		public const string DO_FULL_LAYOUT = "menu_text_do_full_layout";
		public const string DO_FULL_LAYOUT_FOR_PRINTING = "menu_text_do_full_layout_for_printing";
		public const string DO_PARTIAL_LAYOUT = "menu_text_do_partial_layout";
		public const string DO_ROUTE_ALL_LINKS = "menu_text_do_route_all_links";
		public const string DO_ROUTE_SEL_LINKS = "menu_text_do_route_sel_links";
		public const string DO_ROUTE_LINK = "menu_text_do_route_link";
		/// <summary>
		/// Size optimisation applies either to everything or only to the current selection.
		/// </summary>
		public const string OPTIMIZE_ALL_SIZE = "menu_text_optimize_all_size";
		public const string OPTIMIZE_SELECTED_SIZE = "menu_text_optimize_selected_size";
		/// <summary>
		/// These are the four zoom commands; ZOOM and LAYOUT below are separate keys that differ
		/// from them.
		/// </summary>
		public const string ZOOM_IN = "menu_text_zoom_in";
		public const string ZOOM_OUT = "menu_text_zoom_out";
		public const string TO_ACTUAL_SIZE = "menu_text_to_actual_size";
		public const string FIT_IN_WINDOW = "menu_text_fit_in_window";
		public const string DELETE_FROM_VIEW = "menu_text_delete_from_view";
		public const string ZOOM = "menu_text_zoom";
		public const string LAYOUT = "menu_text_layout";
		public const string CREATE_NEW = "menu_text_create_new";
		public const string PASTE_SHORTCUT = "menu_text_paste_shortcut";
		public const string UPDATE_DIAGRAM = "menu_text_update_diagram";
		public const string SELECT_IN_MODEL_VIEW = "menu_text_select_in_model_view";
		public const string SELECT_ALL = "menu_text_select_all";
		public const string ADD_NEW_DIAGRAM = "menu_text_add_new_diagram";
		public const string HIDE = "menu_text_hide";
		public const string SHOW_HIDE = "menu_text_show_hide";
		/// <summary>
		/// These three link-type keys share their constant names with the entries of LinkTypeAction
		/// and LinkTypeActionPriorities.
		/// </summary>
		public const string AGGREGATION = "menu_text_aggregation";
		public const string COMPOSITION = "menu_text_composition";
		public const string ASSOCIATION = "menu_text_association";
		public const string LINK_TYPE = "menu_text_link_type";
		/// <summary>
		/// Six of these link keys also appear in DiagramToolboxText with a 'tb_text_' prefix, so
		/// menu and toolbox text are stored under different keys.
		/// </summary>
		public const string CREATE_GENERALIZATION_LINK = "menu_text_create_generalization_link";
		public const string CREATE_ASSOCIATION_LINK = "menu_text_create_association_link";
		public const string CREATE_DEPENDENCY_LINK = "menu_text_create_dependency_link";
		public const string CREATE_NOTE_LINK = "menu_text_create_note_link";
		public const string CREATE_IMAGE_LINK = "menu_text_create_image_link";
		public const string CREATE_EXTENDS_LINK = "menu_text_create_extends_link";
		public const string CREATE_INCLUDES_LINK = "menu_text_create_includes_link";
		public const string CREATE_COMMUNICATES_LINK = "menu_text_create_communicates_link";
		public const string CREATE_TRANSITION_LINK = "menu_text_create_transition_link";
		public const string CREATE_SUPPORTS_LINK = "menu_text_create_supports_link";
		public const string CREATE_AGGREGATES_LINK = "menu_text_create_aggregates_link";
		public const string CREATE_OBJECTFLOW_LINK = "menu_text_create_objectflow_link";
		public const string CREATE_ASSOCIATION_END_LINK = "menu_text_create_association_end_link";
		/// <summary>
		/// This is the one key here for an image-node display option rather than a create, layout
		/// or view command.
		/// </summary>
		public const string STRETCH_IMAGE_NODE = "menu_text_stretch_image_node";
	}
}
