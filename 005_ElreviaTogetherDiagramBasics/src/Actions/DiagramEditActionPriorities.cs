/*
 * Orders the edit actions by priority: paste shortcut is lowest at 35 and select all highest at
 * 50.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct DiagramEditActionPriorities {
        public const int DELETE_FROM_VIEW = 45;
        public const int DELETE_LINK_POINT = 47;

        public const int PASTE_SHORTCUT = 35;
        public const int SELECT_ALL = 50;
    }
}
