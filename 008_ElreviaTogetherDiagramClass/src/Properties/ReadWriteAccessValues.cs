namespace Elrevia.Together.DiagramClass.Properties
{
    /// <summary>
    /// Stored read/write access values. They are matched as exact strings.
    /// </summary>
    internal struct ReadWriteAccessValues
    {
        public const string READ_ONLY = "rwaccess.read_only";
        public const string WRITE_ONLY = "rwaccess.write_only";
        public const string READ_AND_WRITE = "rwaccess.read_and_write";
    }
}
