namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// string constants of shape views
    /// </summary>
    public struct ShapeViews
    {
        /// <summary>
        /// Values for IDElement.ShapeView.
        /// </summary>
        public const string Top = "Top";
        public const string Inner = "Inner";
        public const string Nothing = "Nothing";
    }
}
