/*
 * Combinable bit flags stored as a uint. Only ten distinct bits exist: 0x01 through 0x10 and
 * RESIZABLE through LC_ADJUST_SHIFT_MOVE (0x20 to 0x200). Every other name is an alias of one of
 * those values or of None.
 */
using System;


namespace Elrevia.Together.DrawingSurface
{
    /// <summary>
    /// Flags lets values be OR-ed together, but names that share a value cannot be told apart at
    /// runtime.
    /// </summary>
    [Flags]
    public enum LCFlags:uint
    {
        None        = 0x00,
        LayoutOutsideOwner  = 0x01,
        ExternalLayout      = 0x02,
        EnforceLayout = 0x04,
        Virtual = 0x08,
        ObjectsOutsideOwner = 0x10, 
        /// <summary>
        /// Aliases share bits, so testing one matches all of them. For example, ORDERED and
        /// FORCED_LAYOUT both equal 0x04.
        /// </summary>
        NONE = None,
        CHILD_CLIENT = Virtual,
        HASNO_CHILD_CONTAINER = Virtual,
        ContainerFree = Virtual,
        LAYOUT_EXCLUDED = ExternalLayout,
        ACCEPT_SIZE = EnforceLayout,
        RESIZE_CONTAINER_ON_ADD = EnforceLayout,
        KEEP_PREFERRED_SIZE = EnforceLayout,
        DelegationContainer = EnforceLayout,
        BACKGOUND = EnforceLayout,
        ORDERED = EnforceLayout,
        HIDDEN_POSITION = Virtual,
        FORCED_LAYOUT = EnforceLayout,
        REFERENCE_CHILD = ExternalLayout,
        DEFAULT = None,
        RESIZABLE = 0x20,
        DRAGGABLE = 0x40,
        MULTISELECTABLE = 0x80,
        LC_COMPACT_ITEMS = 0x100,
        LC_ADJUST_SHIFT_MOVE = 0x200,
        /// <summary>
        /// Names equal to None (0) can never be detected: HasFlag with a zero value is always true,
        /// and a (value &amp; flag) != 0 test is always false.
        /// </summary>
        CLIP_AFTER_LAYOUT = None,
        EXCEED_BOUNDS_ALLOWED_ON_ADD = ObjectsOutsideOwner,
        RESIZE_ON_ADD = EnforceLayout,
        INSETS = None,
        AUTO = None,
        CAN_FREE = ContainerFree,
        SHOW_AS_COLLECTION = Virtual,
        MOS_AS_COLLECTION = None,
        LAYOUT_USE_MIN_SIZE = None,
        LAYOUT_EMPTY = None,
        DND = Virtual,
        LC_DND = DRAGGABLE,
        DD = Virtual,
        Selectable = MULTISELECTABLE,
        Sizable = RESIZABLE,
        HandleSCResize = RESIZABLE,
        /// <summary>
        /// 0x20 | 0x40 | 0x80 = 0xE0, so ALL leaves out the layout bits, LC_COMPACT_ITEMS and
        /// LC_ADJUST_SHIFT_MOVE.
        /// </summary>
        ALL = DRAGGABLE | RESIZABLE | MULTISELECTABLE,
        Layoutable = None,
        LC_LEADER = None,
        KEEP_INSIDE_PARENT = None,
        POSCHANGE = None,
        DIMCHANGE = None,
        VISCHANGE = None,
        ADD = None,
        REMOVE = None
        
    }
}
