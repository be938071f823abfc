/*
 * Holds one menu priority, for the select-in-model-view entry.
 */
namespace Elrevia.Together.DiagramClass.Actions 
{
    public struct ObjectGroupMenuPriorities
    {
        public const int SELECT_CLASS_IN_MODEL_VIEW = 12;
    }
}
