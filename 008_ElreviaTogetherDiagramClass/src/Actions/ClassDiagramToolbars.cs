/*
 * Holds class diagram toolbox constants in three groups: integer priorities, action identifiers
 * and text keys. The groups share member names such as CREATE_CLASS, so one name can be read
 * across all three. The priority group also covers union, typedef, association class, links and
 * object, which the text group lacks.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
    /// <summary>
    /// Values leave gaps (10, 15, 20 … 35, 40, 45, 50), so an entry can slot between two others
    /// without renumbering. Element kinds sit below 35, links from 35 to 45, and object at 50.
    /// </summary>
    public struct ClassDiagramToolbarPriorities
    {
        public const int CREATE_PACKAGE = 10;
        public const int CREATE_CLASS = 15;
        public const int CREATE_INTERFACE = 20;
        public const int CREATE_STRUCT = 21;
        public const int CREATE_UNION = 22;
        public const int CREATE_ENUM = 23;
        public const int CREATE_TYPEDEF = 24;
        public const int CREATE_ASSOCIATION_CLASS = 28;
        public const int CREATE_DELEGATE = 29;

        public const int CREATE_GENERALIZATION_LINK = 35;
        public const int CREATE_ASSOCIATION_LINK = 40;
        public const int CREATE_ASSOCIATION_END_LINK = 42;
        public const int CREATE_DEPENDENCY_LINK = 45;

        public const int CREATE_OBJECT = 50;
    }
    
    public struct ClassDiagramToolboxAction
    {
        /// <summary>
        /// Element action identifiers start with "$" and the link identifiers below don't, so keep
        /// each prefix exactly as written.
        /// </summary>
        public const string CREATE_PACKAGE = "$diagram.class.tbx.create_package";
        public const string CREATE_CLASS = "$diagram.class.tbx.create_class";
        public const string CREATE_INTERFACE = "$diagram.class.tbx.create_interface";
        public const string CREATE_OBJECT = "$diagram.class.tbx.create_object";

        public const string CREATE_GENERALIZATION_LINK = "diagram.class.tbx.create_generalization_link";
        public const string CREATE_ASSOCIATION_LINK = "diagram.class.tbx.create_association_link";
        public const string CREATE_DEPENDENCY_LINK = "diagram.class.tbx.create_dependency_link";
    }

    /// <summary>
    /// These are label keys, not shown text, and only six element kinds have one.
    /// </summary>
    public struct ClassDiagramToolboxText
    {
        public const string CREATE_PACKAGE = "tb_text_create_package";
        public const string CREATE_CLASS = "tb_text_create_class";
        public const string CREATE_INTERFACE = "tb_text_create_interface";
        public const string CREATE_STRUCT = "tb_text_create_struct";
        public const string CREATE_ENUM = "tb_text_create_enum";
        public const string CREATE_DELEGATE = "tb_text_create_delegate";
    }
}
