/*
 * Maps the add-new-diagram action to the name of its menu image resource.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    internal struct DiagramMenuItemImages {

        public const string ADD_NEW_DIAGRAM = "tp_project16"; 
    }
}
