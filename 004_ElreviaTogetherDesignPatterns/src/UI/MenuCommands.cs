/*
 * Menu command ids start at 1 and count upward, so AddPattern is 2 and AssignPattern is 8.
 */
namespace Elrevia.Together.DesignPatterns.UI
{
    internal enum MenuCommands
    {
        AddSubfolder = 0x0001,
        AddPattern,
        CutItem,
        CopyItem,
        PasteItem,
        DeleteItem,
        SortItem,
        AssignPattern
    }
}
