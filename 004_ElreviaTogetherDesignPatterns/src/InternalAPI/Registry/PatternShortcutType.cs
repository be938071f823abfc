namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public enum PatternShortcutType
    {
        Shortcut,
        Folder
    }
}
