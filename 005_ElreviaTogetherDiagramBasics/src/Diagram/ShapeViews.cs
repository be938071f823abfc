/*
 * String constants Top, Inner and Nothing, each equal to its own member name.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public struct ShapeViews
    {
        public const string Top = "Top";

        public const string Inner = "Inner";

        public const string Nothing = "Nothing";
    }
}
