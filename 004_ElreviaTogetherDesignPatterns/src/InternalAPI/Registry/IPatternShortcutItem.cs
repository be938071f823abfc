/*
 * Describes a node in the shortcut tree, either a folder or a shortcut to a registered pattern. A
 * node exposes its children and parent, lookups by id or pattern id, copy, cut and paste, and
 * sorting. Nodes compare to one another through IComparable.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public interface IPatternShortcutItem :
        IComparable<IPatternShortcutItem>
    {
        string UPID { get; set; }
        int Id { get; }
        string Name { get; set; }
        PatternShortcutType Type { get; set; }
        IPatternRegistryItem RegistryItem { get; set; }
        bool Visible { get; set; }
        bool IsValid { get; }
        string FolderDescription { get; set; }

        IPatternShortcutItem Parent { get; }
        IPatternShortcutRegistry ShortcutRegistry { get; }

        /// <summary>
        /// Count and the indexer carry Obsolete, so callers get a compiler warning and are pointed
        /// to the Items collection.
        /// </summary>
        [Obsolete("Use the \"Items\" collection instead.")]
        int Count { get; }

        [Obsolete("Use the \"Items\" collection instead.")]
        IPatternShortcutItem this[int nIndex] { get; }

        ICollection<IPatternShortcutItem> Items { get; }

        /// <summary>
        /// Find takes only an id, while the FindAll overloads take either an id or a pattern id
        /// string.
        /// </summary>
        IPatternShortcutItem Find(int nId);
        IPatternShortcutItem FindAll(int nId);
        IPatternShortcutItem FindAll(string upid);
        void RemoveAll(string upid);

        IPatternShortcutItem CreateFolder(string sName, string description);
        IPatternShortcutItem CreatePattern(string sName, string sUPID);

        IPatternShortcutItem Copy();
        IPatternShortcutItem Cut();
        bool CanPaste(IPatternShortcutItem objNode);
        void Paste(IPatternShortcutItem objNode, IPatternShortcutItem objAnchor);

        void Delete();
        void Sort();
    }
}
