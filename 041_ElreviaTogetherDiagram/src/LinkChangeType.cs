/*
 * Integer codes for kinds of link change: point add, point shift and shift.
 */
namespace Elrevia.Together.Diagram
{
    public struct LinkChangeType
    {
        public const int POINT_ADD = 0;
        public const int POINT_SHIFT = 1;
        public const int SHIFT = 2;
    }
}
