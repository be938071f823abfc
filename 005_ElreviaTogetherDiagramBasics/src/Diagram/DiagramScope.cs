/*
 * Numbers the diagram scopes 0 to 3, from the active diagram alone up to all diagrams in the
 * model.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
    public struct DiagramScope {
        public const int ACTIVE = 0;
        public const int ACTIVE_WITH_NEIGHBOUR = 1;
        public const int ALL_ACTIVATED = 2;
        public const int ALL_IN_MODEL = 3;
    }
}
