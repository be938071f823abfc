/*
 * Serves as the base for the per-criterion indexes of the action cache: a table from each key that
 * a subclass derives to an inner table that maps action id to action. Actions and action infos add
 * entries under their keys. Removal clears an id from every inner table, and a lookup by key
 * returns the inner table or null.
 */
using System.Collections.Generic;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Together.Actions.Cache
{
    /// <summary>
    /// Base class for all action cache items
    /// </summary>
    abstract class AbstractActionCacheItem
    {
        public void Add(IAction action)
        {
            ArrayList keys = new ArrayList();
            GetCacheKeys(action, keys);

            for (int i = 0; i < keys.Count; i++)
            {
                object key = keys[i];
                Hashtable set = EnsureActionTable(key);
                set[action.Id] = action;
            }
        }

        public void AddActionInfo(IActionInfo actionInfo)
        {
            // The lookup goes through the global registry, so the info's action must already be
            // registered there; otherwise the info adds nothing.
            IAction action = ActionsAccess.ActionRegistry.GetAction(actionInfo.ActionId);
            if (action != null)
            {
                ArrayList keys = new ArrayList();
                GetCacheKeys(actionInfo, keys);

                for (int i = 0; i < keys.Count; i++)
                {
                    object key = keys[i];
                    Hashtable set = EnsureActionTable(key);
                    // The registered action is stored here, not the info, so a match on an info
                    // key still returns the action.
                    set[actionInfo.ActionId] = action;
                }
            }
        }


        public void Remove(string actionId)
        {

            IDictionaryEnumerator iter = myData.GetEnumerator();
            while (iter.MoveNext())
            {
                Hashtable ht = iter.Value as Hashtable; ;
                // An inner table left empty stays in place; both an empty table and a missing one
                // give no matches to the collector.
                ht.Remove(actionId);
            }
        }

        public Hashtable GetActionTable(object key)
        {
            return myData[key] as Hashtable;
        }

        /// <summary>
        /// Collects an array cache keys for specified action.
        /// Subclasses of this class must override the method.
        /// </summary>
        /// <param name="action">The action.</param>
        protected abstract void GetCacheKeys(IAction action, ArrayList cachedKeys);

        protected Hashtable EnsureActionTable(object key)
        {
            Hashtable result = null;
            result = GetActionTable(key);
            if (result == null)
            {
                result = new Hashtable();
                myData[key] = result;
            }

            return result;
        }

        /// <summary>
        /// The default adds no keys, so a subclass that does not override this ignores action
        /// infos.
        /// </summary>
        protected virtual void GetCacheKeys(IActionInfo actionInfo, ArrayList cachedKeys)
        {
        }

        private Hashtable myData = new Hashtable();
    }
}
