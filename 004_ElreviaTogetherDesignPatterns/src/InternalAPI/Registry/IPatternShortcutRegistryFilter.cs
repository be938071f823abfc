/*
 * A predicate that decides whether one shortcut item passes.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public interface IPatternShortcutRegistryFilter
    {
        bool CanPass(IPatternShortcutItem objItem);
    }
}
