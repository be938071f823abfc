/*
 * Lists the three read/write access values as strings; the read-and-write value holds spaces,
 * unlike the other two.
 */
namespace Elrevia.Together.DiagramClass.Properties
{
    internal struct ReadWriteAccessValues
    {
        public const string READ_ONLY = "readonly";
        public const string WRITE_ONLY = "writeonly";
        public const string READ_AND_WRITE = "read and write";
    }
}
