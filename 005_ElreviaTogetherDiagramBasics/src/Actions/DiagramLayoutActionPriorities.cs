/*
 * Orders the layout actions by integer priority. The four layout variants take 10 to 13, link
 * arranging and routing take 14 and 20, sizing takes 30, the all-elements toggles take 33 to 36,
 * and the hide commands take 40 and 50.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct DiagramLayoutActionPriorities {
        public const int DO_FULL_LAYOUT = 10;
        public const int DO_FULL_LAYOUT_FOR_PRINTING = 11;
        public const int DO_PARTIAL_LAYOUT = 12;
        public const int LAYOUT_INNER_SUBSTRUCTURE = 13;
        
        public const int ARRANGE_LINKS = 14;
        public const int DO_ROUTE_ALL_LINKS = 20;
        public const int OPTIMIZE_ALL_SIZE = 30;
        public const int EXPAND_ALL_ELEMENTS = 33;
        public const int COLLAPSE_ALL_ELEMENTS = 34;
        public const int BRIEF_VIEW_ALL_ELEMENTS_ON = 35;
        public const int BRIEF_VIEW_ALL_ELEMENTS_OFF = 36;

        public const int HIDE = 40;
        public const int SHOW_HIDE = 50;
    }
}
