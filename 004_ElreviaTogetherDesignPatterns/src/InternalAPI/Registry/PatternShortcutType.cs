/*
 * There are only two distinct values: Component and Link equal Shortcut (0), and Category equals
 * Folder (1).
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public enum PatternShortcutType
    {
        Shortcut,
        Folder,
        Component = Shortcut, Link = Shortcut, Category = Folder
    }
}
