/*
 * Orders the zoom actions by priority in steps of 10: in, out, actual size, then fit in window.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct DiagramZoomActionPriorities {
        public const int ZOOM_IN = 10;
        public const int ZOOM_OUT = 20;
        public const int TO_ACTUAL_SIZE = 30;
        public const int FIT_IN_WINDOW = 40;
    }
}
