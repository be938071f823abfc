/*
 * Indexes actions by single use-area flag, splitting an action's combined use areas into one key
 * for each flag in a fixed list.
 */
using Elrevia.Together.OpenAPI3.Actions;
using System.Collections;

namespace Elrevia.Together.Actions.Cache
{
    /// <summary>
    /// Use area cache item
    /// </summary>
    class UseAreaActionCacheItem : AbstractActionCacheItem
    {
        protected override void GetCacheKeys(IAction action, System.Collections.ArrayList cachedKeys)
        {
            int all = action.UseAreas;
            for (int i = 0; i < ourEnumUseAreas.Count; i++)
            {
                ActionUseArea uses = (ActionUseArea)ourEnumUseAreas[i];
                // For example, use areas Menu and Popup yield the keys Menu and Popup; bits
                // outside the list produce no key.
                if (((int)uses & all) > 0)
                {
                    cachedKeys.Add(uses);
                }
            }
        }

        /// <summary>
        /// The static constructor fills this list once; a lookup with a combined value such as Menu
        /// with Popup matches no key, because every key is a single flag.
        /// </summary>
        private static ArrayList ourEnumUseAreas;
        static UseAreaActionCacheItem()
        {
            ourEnumUseAreas = new ArrayList();
            ourEnumUseAreas.Add(ActionUseArea.Menu);
            ourEnumUseAreas.Add(ActionUseArea.Popup);
            ourEnumUseAreas.Add(ActionUseArea.Diagram);
            ourEnumUseAreas.Add(ActionUseArea.Drag);
            ourEnumUseAreas.Add(ActionUseArea.Model);
            ourEnumUseAreas.Add(ActionUseArea.Toolbar);
            ourEnumUseAreas.Add(ActionUseArea.VersionControl);
            ourEnumUseAreas.Add(ActionUseArea.Undo);
            ourEnumUseAreas.Add(ActionUseArea.InModelViewToolBar);
            ourEnumUseAreas.Add(ActionUseArea.InNewDiagramDialog);
        }
    }
}
