/*
 * Display state of a list item: leaf (0), collapsed (1) or expanded (2).
 */
namespace Elrevia.Together.QAui.Core.ListModel
{
    internal enum ItemState
    {
        LEAF = 0,
        COLLAPSED = 1,
        EXPANDED = 2
    }
}
