namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// represents categories for the potential event which 
    /// triggered inside by an element can cover
    /// </summary>
    public struct ExtendedEventCategory
    {
        /// <summary>
        /// new diagram element
        /// </summary>
        public const int ADDED = 0x2000;

        /// <summary>
        /// removed diagram element OR newly filtered out stuff
        /// </summary>
        public const int REMOVED = 0x4000;

        /// <summary>
        /// added diagram element, requires layouting
        /// </summary>
        public const int ADDED_LAYOUT_REQUIRED = 0x8000;

        /// <summary>
        /// stuff that has not been shown, now being shown again
        /// </summary>
        public const int SHOWN = 0x10000;

        /// <summary>
        /// stuff that has been shown now being hidden 
        /// </summary>
        public const int HIDDEN = 0x20000;

        /// <summary>
        /// The constants are distinct bits from 0x2000 upward, so they can be combined with other
        /// categories.
        /// </summary>
        public const int MOVABLE_LINK_LABEL = 0x40000;
    }
}
