namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// string constants of shape positions
    /// </summary>
    public struct ShapePositions
    {
        /// <summary>
        /// GetNodeOffset applies no offset for Absolute. The other two values are resolved against
        /// the container or the parent location.
        /// </summary>
        public const string Absolute = "Absolute";
        public const string RelativeToContainer = "RelativeToContainer";
        public const string RelativeToParent = "RelativeToParent";
    }
}
