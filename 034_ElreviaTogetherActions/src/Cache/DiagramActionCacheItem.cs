/*
 * Indexes actions by diagram metaclass name, taken from the action or from an action info's
 * diagram list, and matched against a context's diagram registration class.
 */
using System.Collections.Specialized;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Together.Actions.Cache
{
    /// <summary>
    /// Diagram item cache
    /// </summary>
    class DiagramActionCacheItem : AbstractActionCacheItem
    {
        protected override void GetCacheKeys(IAction action, ArrayList cachedKeys)
        {
            StringEnumerator iter = action.GetDiagramMetaclasses();
            while (iter.MoveNext())
            {
                cachedKeys.Add(iter.Current);
            }
        }

        protected override void GetCacheKeys(IActionInfo actionInfo, ArrayList cachedKeys)
        {
            string[] diagrams = actionInfo.Diagrams;
            // Each listed diagram adds a further key that points at the already registered action.
            for (int i = 0; i < diagrams.Length; i++)
            {
                cachedKeys.Add(diagrams[i]);
            }
        }
    }
}
