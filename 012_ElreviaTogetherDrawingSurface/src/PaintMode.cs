namespace Elrevia.Together.DrawingSurface
{
    /// <summary>
    /// Bit flags kept in an int and combined with bitwise OR, e.g. NO_GRID | NO_PAGEBORDER = 16 +
    /// 32 = 48.
    /// </summary>
    public struct PaintMode
    {
        /// <summary>
        /// DEFAULT is 0, so it sets no bit and cannot be tested for with a bitwise AND.
        /// </summary>
        public const int DEFAULT = 0;
        public const int NO_SELECTION = 1;
        public const int NO_INNER_HANDLES = 2;
        public const int NO_TITLE = 4;
        public const int NO_CHILDS = 8;
        public const int NO_GRID = 16;
        public const int NO_PAGEBORDER = 32;
        public const int SCALE_PEN = 64;
        /// <summary>
        /// print empty compartments as horizontal lines
        /// </summary>
        public const int COMPARTMENT_AS_LINE = 128;
        /// <summary>
        /// same as COMPARTMENT_AS_LINE, but print the horizontal line in any case
        /// (compartment has content or not)
        /// </summary>
        public const int COMPARTMENT_AS_LINE_ANYWAY = 256;
        /// <summary>
        /// print horizontal line as compartment empty line
        /// </summary>
        public const int COMPARTMENT_AS_EMPTY_LINE = 512;
        /// <summary>
        /// paint empty compartments when paint all as null
        /// </summary>
        public const int NO_EMPTY_COMPARTMENT = 1024;
        /// <summary>
        /// Each value is a separate power of two, so a new flag must take the next one, 8192.
        /// </summary>
        public const int NO_SHADOWS = 2048;
        public const int SOLID_STYLE = 4096;
        public const int COMPARTMENTS = 8192;
        public const int MarkForAnalysis = 16384;
        public const int CollapseForThumbnail = COMPARTMENT_AS_LINE;
    }
}
