/*
 * Gives the update-diagram action priority 10; only this assembly can see it.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    internal struct DiagramUpdateActionPriorities {
        public const int UPDATE_DIAGRAM = 10;
    }
}
