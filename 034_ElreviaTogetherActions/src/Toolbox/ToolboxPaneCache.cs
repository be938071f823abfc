/*
 * Process-wide store of toolbox panes grouped by diagram registration class and language, reached
 * through the Instance singleton, which is created on first use. Panes are only appended; nothing
 * removes them.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using System.Collections.Generic;
namespace Elrevia.Together.Actions.Toolbox {
    internal sealed class ToolboxPaneCache {

        private Dictionary<string, List<IToolboxPane>> cache;
        private static ToolboxPaneCache ourInstance;

        private ToolboxPaneCache() {
            cache = new Dictionary<string, List<IToolboxPane>>();
        }

        /// <summary>
        /// Returns the stored list itself, or null when nothing has been added for that pair, so
        /// callers must handle null rather than an empty list.
        /// </summary>
        internal List<IToolboxPane> GetPanes(String diagramRegClass, String language) {
            String aKey = makeKey(diagramRegClass, language);
            List<IToolboxPane> aPaneList = null;
            cache.TryGetValue(aKey, out aPaneList);
            return aPaneList;
        }

        /// <summary>
        /// Duplicates are not checked, so adding the same pane twice lists it twice.
        /// </summary>
        internal void AddPane(String diagramRegClass, String language, IToolboxPane pane) {
            String aKey = makeKey(diagramRegClass, language);
            List<IToolboxPane> aPaneList = null;
            cache.TryGetValue(aKey, out aPaneList);
            if (aPaneList != null) {
                aPaneList.Add(pane);
            } else {
                aPaneList = new List<IToolboxPane>();
                aPaneList.Add(pane);
                cache[aKey] = aPaneList;
            }                            
        }
        
        /// <summary>
        /// Example: class X and language L give the key L#X. A null part concatenates as empty, so
        /// (X, null) gives #X.
        /// </summary>
        private String makeKey(String rc, String lang) {
            return lang + "#" + rc;
        }

        internal static ToolboxPaneCache Instance {
            get {
                if (ourInstance == null) {
                    ourInstance = new ToolboxPaneCache();
                }
                return ourInstance;
            }
        }

    }
}
