using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Actions {
	/// 
	/// <summary>
	/// The structure that define the standard action
	/// </summary>
	/// 	
    public struct StandardAction {
		/// <summary>
		/// Action to add new created elements to the model view or current diagram. 
		/// </summary>
		public const String ADDNEWITEM = "$add_newitem";
		/// <summary>
		/// Copy action.
		/// </summary>
		public const String COPY = "$copy";
		/// <summary>
		/// Cut action.
		/// </summary>
		public const String CUT = "$cut";
		/// <summary>
		/// Paste action.
		/// </summary>
		public const String PASTE = "$paste";
		/// <summary>
		/// Delete action.
		/// </summary>
		public const String DELETE = "$delete";
		/// <summary>
		/// Open scr action.
		/// </summary>
		public const String OPEN_SOURCE = "$open_source";
		/// <summary>
		/// Go to definition action.
		/// </summary>
		public const String GOTO_DEFINITION_DEFAULT = "$goto_definition_default";
		/// <summary>
		/// Open diagram action.
		/// </summary>
		public const String OPEN_DIAGRAM = "$open_diagram";
		/// <summary>
		/// Show on diagram action.
		/// </summary>
		public const String SHOW_ELEMENT_ON_DIAGRAM = "$show_elements_on_diagram";
		/// <summary>
		/// Trace Link to destination action.
		/// </summary>
		public const String SHOW_LINK_DESTINATION_ON_DIAGRAM = "$show_link_destination_on_diagram";
		/// <summary>
		///  Add as shortcut action
		/// </summary>
		public const String ADD_AS_SHORTCUT = "$add_as_shortcut";
		/// <summary>
		///  Rename Element action
		/// </summary>
		public const String RENAME_ELEMENT = "$rename_element";
		/// <summary>
		/// The model view counterpart of the rename element action.
		/// </summary>
		public const String RENAME_ELEMENT_MV = "$rename_element_mv";
		/// <summary>
		///  Rename diagram action
		/// </summary>
		public const String RENAME_DIAGRAM = "$rename_diagram";
		/// <summary>
		/// Select in Server 3 Model action.
		/// </summary>
		public const String SELECT_ELEMENT_IN_MODEL_VIEW = "$select_element_in_model_view";

		/// <summary>
		/// Ids for the transform-to-source and generate-from-design actions; like all ids here they
		/// start with "$".
		/// </summary>
		public const String TRANSFORM_TO_SOURCE = "$transform_to_source";
		public const String GENERATE_FROM_DESIGN   = "$generate_from_design";
    }
}
