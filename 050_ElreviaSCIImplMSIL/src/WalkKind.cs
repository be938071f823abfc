/*
 * Chooses whether namespace walks visit only direct children or recurse; Children is another name
 * for NoRecursively, with value 0.
 */
namespace Elrevia.SCI.Impl.MSIL
{
    public enum WalkKind
    {
        NoRecursively,
        Recursively,
        Children = NoRecursively
    }
}
