/*
 * Orders a set of actions by integer priority, from open source at 2 to brief view at 43, with the
 * two route entries at 21 and 22.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct DiagramSelectActionPriorities {
        public const int OPEN_SOURCE = 2;

        public const int SELECT_IN_MODEL_VIEW = 10;

        public const int DO_ROUTE_SEL_LINKS = 21;
        public const int DO_ROUTE_LINK = 22;
        public const int OPTIMIZE_SELECTED_SIZE = 30;
        public const int EXPAND_ELEMENT = 40;
        public const int COLLAPSE_ELEMENT = 41;
        public const int BRIEF_VIEW = 43;
    }
}
