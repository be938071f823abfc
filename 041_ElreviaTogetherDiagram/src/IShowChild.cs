namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Provides functionality for node elements who store
    /// links not like children (this is separate)
    /// but like symbols of connection (e.g. Java imports)
    /// </summary>
    public interface IShowChild
    {
        /// <summary>
        /// Makes sure the child is visible inside this node.
        /// </summary>
        void ensureChildShown(IDElement child);
    }
}
