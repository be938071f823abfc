/*
 * Names the property editors shared by all diagrams. Most keys start with
 * '$property.editor.common.', but the stereotype, type, direction, folder and file chooser keys
 * start with '$property.common.'. None of these keys equals a key in CommonProperties, even where
 * the constant names match, as with VISIBILITY and AGGREGATION_KIND.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
    public struct CommonEditors    
    {
        /// <summary>
        /// The two navigability editors pair with the CLIENT_NAVIGABLE and SUPPLIER_NAVIGABLE
        /// property keys by name only.
        /// </summary>
        public const string AGGREGATION_KIND = "$property.editor.common.aggregation_kind";
        public const string SUPPLIER_NAVIGABILITY = "$property.editor.common.supplier_navigability";
        public const string CLIENT_NAVIGABILITY = "$property.editor.common.client_navigability";

        public const string VISIBILITY = "$property.editor.common.visibility";
        public const string MULTIPLICITY = "$property.editor.common.multiplicity";
        public const string CARDINALITY = "$property.editor.common.cardinality";

        public const string STEREOTYPE_EDITOR = "$property.common.stereotype_editor";
        public const string TYPE_EDITOR = "$property.common.type_editor";
        public const string PARAMETER_DIRECTION_EDITOR = "$property.common.parameter_direction_editor";
        public const string NAMESPACE_FOLDER_EDITOR = "$property.common.namespace_folder_editor";
        public const string FOLDER_CHOOSER = "$property.common.folder_chooser";
		/// <summary>
		/// The value ends in 'namespace_file_chooser', not just 'file_chooser' as the constant name
		/// suggests.
		/// </summary>
		public const string FILE_CHOOSER = "$property.common.namespace_file_chooser";
		public const string IMAGE_FILE_CHOOSER = "$property.common.image_file_chooser";
        public const string CLASS_STEREOTYPE = "$property.common.class_stereotype_editor";
        public const string CLASS_STEREOTYPE_SIMPLE = "$property.common.class_stereotype_simple_editor";
		public const string DESCRIPTION_EDITOR = "$property.editor.common.description_editor";
		public const string GRADIENT_MODE_EDITOR = "$property.editor.common.gradient_mode_editor";
		public const string GRADIENT_AREA_EDITOR = "$property.editor.common.gradient_area_editor";
    }
}
