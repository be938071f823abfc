/*
 * Names the kinds of compartment a class diagram shape can hold, each as a string constant.
 */
namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
    public struct CompartmentProperty
    {
        public const string ATTRIBUTE = "Attribute";
        public const string OPERATION = "Operation";
        public const string CLASS = "Class";
        public const string INTERFACE = "Interface";
        public const string ENUM = "Enum";
        public const string ENUM_VALUE = "EnumValue";
        /// <summary>
        /// The value is "Delagate", so a match on this kind needs that exact string, not the
        /// constant's name.
        /// </summary>
        public const string DELEGATE = "Delagate";
        public const string EVENT = "Event";
        public const string PROPERTY = "Property";
        public const string INDEXER = "Indexer";
        public const string MODULE = "Module";
        public const string PACKAGE = "Package";
    }
}
