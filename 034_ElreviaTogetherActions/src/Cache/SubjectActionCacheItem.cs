/*
 * Indexes actions by subject metaclass name, taken from the action or from an action info's
 * subject list, and matched against a context's subject registration class.
 */
using System.Collections.Specialized;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Together.Actions.Cache
{
    /// <summary>
    /// Subject cache item
    /// </summary>
    class SubjectActionCacheItem : AbstractActionCacheItem
    {
        protected override void GetCacheKeys(IAction action, ArrayList cachedKeys)
        {
            StringEnumerator iter = action.GetSubjectMetaclasses();
            while (iter.MoveNext())
            {
                cachedKeys.Add(iter.Current);
            }
        }

        protected override void GetCacheKeys(IActionInfo actionInfo, ArrayList cachedKeys)
        {
            string[] subjects = actionInfo.Subjects;
            // Each listed subject adds a further key that points at the already registered action.
            for (int i = 0; i < subjects.Length; i++)
            {
                cachedKeys.Add(subjects[i]);
            }
        }
    }
}
