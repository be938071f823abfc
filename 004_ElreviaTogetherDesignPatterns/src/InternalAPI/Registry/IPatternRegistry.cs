/*
 * Declares the pattern registry: it looks items up by pattern id or file, selects items through a
 * filter, finds handlers for an id, loads and synchronizes its contents, and builds views on a
 * filter.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public interface IPatternRegistry
    {
        bool HasItems(IPatternRegistryFilter objFilter);
        IPatternRegistryItems Items { get; }

        void clear();
        IPatternRegistryItems getFilteredItems(IPatternRegistryFilter objFilter);
        IPatternRegistryItem FindItem(string sUPID);
        IPatternRegistryItem FindFile(string sFileName);

        bool HasHandlers(string sUPID);
        IPatternRegistryItem[] FindHandlers(string sUPID);

        bool HasItem(string sUPID);
        void Synchronize(bool isFull);
        void Load();
        IPRegistryView CreateView(IPatternRegistryFilter objFilter);
    }
}
