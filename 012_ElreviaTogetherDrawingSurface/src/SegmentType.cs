/*
 * Integer codes numbered 0 to 4 for path segments: move, line, quadratic curve, cubic curve and
 * close.
 */
namespace Elrevia.Together.DrawingSurface
{
    public struct SegmentType
    {
        public const int SEG_MOVETO = 0;
        public const int SEG_LINETO = 1;
        public const int SEG_QUADTO = 2;
        public const int SEG_CUBICTO = 3;
        public const int SEG_CLOSE = 4;
    }
}
