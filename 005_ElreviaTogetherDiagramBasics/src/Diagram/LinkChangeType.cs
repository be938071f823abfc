/*
 * A struct that holds three int constants, 0 to 2, naming the kinds of link change: point add,
 * point shift and shift.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public struct LinkChangeType
    {
        public const int POINT_ADD = 0;
        public const int POINT_SHIFT = 1;
        public const int SHIFT = 2;
    }
}
