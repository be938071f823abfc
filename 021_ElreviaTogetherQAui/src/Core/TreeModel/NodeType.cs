/*
 * Kinds of tree node, with UNKNOWN (-1) lying outside the 0 to 3 range.
 */
namespace Elrevia.Together.QAui.Core.TreeModel
{
    internal enum NodeType
    {
        UNKNOWN = -1,
        NAMESPACE = 0,
        CLASS = 1,
        METHOD = 2,
        PROJECT = 3
    }
}
