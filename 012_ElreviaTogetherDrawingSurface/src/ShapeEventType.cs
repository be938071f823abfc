/*
 * Shape notification kinds with only three distinct values: 1, 2 and 3.
 */
namespace Elrevia.Together.DrawingSurface
{
    public enum ShapeEventType
    {
        WILL_CHANGE = 1,
        CHANGED = 2,
        SUB_CHANGED = 3,
        /// <summary>
        /// Each name below aliases one of those three; for example, REMOVED equals SUB_CHANGED.
        /// </summary>
        Change = CHANGED,
        Changed = CHANGED,
        VISIBLE = WILL_CHANGE,
        REMOVED = SUB_CHANGED,
        CHANGE = CHANGED,
        SHAPE_CHANGED = CHANGED,
        STYLE_CHANGED = CHANGED,
        POSITION_CHANGED = CHANGED,
        Move = CHANGED,
    }
}
