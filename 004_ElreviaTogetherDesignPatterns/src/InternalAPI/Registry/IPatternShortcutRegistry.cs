/*
 * Declares the owner of the shortcut tree: its root node, saving, lookup and removal by id or
 * pattern id, and views built on a filter. It also keeps a store of int results for each filter,
 * read through HasItemsResult and written through AddItemsResult.
 */
using System.Collections;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public interface IPatternShortcutRegistry
    {
        IPatternShortcutItem Root { get; }

        bool Save();

        ISRegistryView CreateView(IPatternShortcutRegistryFilter objFilter);
        void RemoveView(ISRegistryView objView);

        IPatternShortcutItem Find(int nId);
        IPatternShortcutItem Find(string upid);

        void RemoveAll(string upid);

        Hashtable GetAllUpids();

        int HasItemsResult(IPatternRegistryFilter objFilter);
        void AddItemsResult(IPatternRegistryFilter objFilter, int has);
        void Clear();
    }
}
