/*
 * Extends an entity with file text, timestamp and encoding flag, plus Remove and a bool-returning
 * Move.
 */
namespace VFS
{
    public interface PlatformFile : PlatformEntity
    {
        string Text
        {
            get;
            set;
        }
        void Remove();

        bool Move(string newPath);
        bool IsSource
        {
            get;
        }
        long TimeStamp { get; }

        bool SingleByteEncoding { get; }
    }
}
