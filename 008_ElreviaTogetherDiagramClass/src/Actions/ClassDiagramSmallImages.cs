/*
 * Holds string keys for the class diagram toolbox's small images, one constant per kind of element
 * it can create.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
    /// <summary>
    /// The values mix two forms, "tb_...16" and "t_...", so a new key can't be derived from the
    /// constant's name and must be copied as written.
    /// </summary>
    public struct ClassDiagramSmallImages
    {
        // Toolboxes small images
        public const string CREATE_PACKAGE = "tb_package16";
        public const string CREATE_CLASS = "tb_class16";
        public const string CREATE_INTERFACE = "t_interface";
        public const string CREATE_STRUCT = "t_structure";
        public const string CREATE_ENUM = "t_enum";
        public const string CREATE_DELEGATE = "t_delegate";
        public const string CREATE_EVENT = "t_event";
        public const string CREATE_INDEXER = "tb_indexer16";
        public const string CREATE_ENUMVALUE = "t_enumitem";
        public const string CREATE_OPERATION = "tb_operation16";
        public const string CREATE_ATTRIBUTE = "tb_attribute16";
        public const string CREATE_PROPERTY = "tb_property16";
        public const string CREATE_CLASS_DIAGRAM = "class_diagram16";
    }   
}
