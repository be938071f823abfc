/*
 * A filtered view of pattern registry items, addressed by index up to Count, where each view item
 * exposes one registry item and Refresh is called on the view as a whole.
 */
using Elrevia.Together.OpenAPI3.DesignPatterns;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public interface IPRegistryView
    {
        IPatternRegistryFilter Filter { get; set; }
        int Count { get; }
        IPRegistryViewItem this[int nIndex] { get; }

        void Refresh();
    }

    public interface IPRegistryViewItem
    {
        IPatternRegistryItem RegistryItem { get; }
    }
}
