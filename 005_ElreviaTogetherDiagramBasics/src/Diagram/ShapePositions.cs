/*
 * String constants for shape position modes, each equal to its own member name.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public struct ShapePositions
    {
        public const string Absolute = "Absolute";

        public const string RelativeToContainer = "RelativeToContainer";

        public const string RelativeToParent = "RelativeToParent";

        public const string RelativeToReferenceParent = "RelativeToReferenceParent";
    }
}
