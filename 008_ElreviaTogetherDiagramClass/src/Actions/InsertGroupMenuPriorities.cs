/*
 * Orders an insert menu by integer priority, one constant per member or type that can be added.
 * The gap at 13–14 leaves room between property and attribute.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
    public struct InsertGroupMenuPriorities
    {
        public const int ADD_OPERATION = 10;
        public const int ADD_PROCEDURE = 11;
        public const int ADD_PROPERTY = 12;
        public const int ADD_ATTRIBUTE = 15;
        public const int ADD_CONSTRUCTOR = 16;
        public const int ADD_EVENT = 17;
        public const int ADD_INDEXER = 18;
        public const int ADD_ENUM_VALUE = 19;
        public const int ADD_CLASS = 20;
        public const int ADD_INTERFACE = 21;
    }
}
