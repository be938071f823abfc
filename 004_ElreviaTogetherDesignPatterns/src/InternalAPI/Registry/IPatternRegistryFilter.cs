/*
 * A predicate over registry items, paired with a string key returned by GetKey.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public interface IPatternRegistryFilter
    {
        bool CanPass(IPatternRegistryItem objItem);
        string GetKey();
    }
}
