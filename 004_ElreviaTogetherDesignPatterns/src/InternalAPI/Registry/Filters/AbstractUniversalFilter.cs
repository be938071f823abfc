using System;
using System.Collections;
using System.Text;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
    /// <summary>
    /// This abstract filter class should be used for all filters with arbitrary condition types using a condition key.
    /// </summary>
    internal abstract class AbstractUniversalFilter
    {
        private Hashtable m_htConditions = new Hashtable();

        /// <summary>
        /// Constructor.
        /// </summary>
        protected AbstractUniversalFilter() { }

        /// <summary>
        /// Returns an instance specific key for this filter. We ensure to render the same
        /// key for filters of the same type containing the same conditions (by condition name and value,
        /// regardless of the order they are added). This key is needed by the registry lists cache.
        /// </summary>
        public string GetKey()
        {
            // Each condition becomes one "name=value" entry; array values are joined with a
            // trailing ";" each, so {"A","B"} renders as "A;B;".
            ArrayList list = new ArrayList();
            IDictionaryEnumerator enumerator = m_htConditions.GetEnumerator();
            while (enumerator.MoveNext()) {
                string sName = enumerator.Key as string;
                string sValue = "";
                if (enumerator.Value is string[]) {
                    string[] aValues = enumerator.Value as string[];
                    for (int i = 0; i < aValues.Length; i++) {
                        sValue = sValue + aValues[i] + ";";
                    }
                }
                else {
                    // A null condition value would throw here, so conditions are expected to be
                    // non-null.
                    sValue = enumerator.Value.ToString();
                }
                list.Add(sName + "=" + sValue);
            }
            // sorting of condition names is essential for same key different order of conditions
            list.Sort();
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < list.Count; i++) {
                // Every entry ends with "\n", so two conditions give a key like
                // "category=X\nenabled=True\n".
                stringBuilder.Append(list[i].ToString() + "\n");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Sets a condition to be checked for this filter.
        /// </summary>
        /// <param name="sName">The condition name, i.e. 'shapetype'.</param>
        /// <param name="objValue">The condition value.</param>
        /// <remarks>
        /// Setting the same condition name twice will overwrite the first condition.
        /// Derived filters must define the specific condition names that they support.
        /// </remarks>
        public void SetCondition(string sName, Object objValue)
        {
            // Indexer assignment replaces an existing value under the same name instead of
            // throwing as Add would.
            m_htConditions[sName] = objValue;
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            {
                Tracer.Trace(Tracer.INFO, "Filter Condition " + sName + "=" + objValue);
            }
        }

        /// <summary>
        /// Removes an existiong condition from this filter.
        /// </summary>
        /// <param name="sName">The condition name, i.e. 'shapetype'.</param>
        public void RemoveCondition(string sName)
        {
            m_htConditions.Remove(sName);
        }

        /// <summary>
        /// Checks the subject against all conditions set for this filter.
        /// The condition subjects are retrieved from a hash table and
        /// dispatched to the concrete filter implementation of 'CheckCondition'.
        /// </summary>
        /// <param name="objSubject">The item to be checked.</param>
        /// <returns>
        /// True if all conditions are met, otherwise false.
        /// </returns>
        protected bool Check(object objSubject)
        {
            // With no conditions set, the loop never runs and every subject passes.
            bool blnPass = true;
            // get all condition names and values from the hashtable
            IDictionaryEnumerator enumerator = m_htConditions.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // evaluate condition 
                string sConditionName = enumerator.Key as string;
                object objConditionValue = enumerator.Value;
            
                // Stops at the first failing condition; later conditions are not evaluated, so
                // their order does not matter for the result.
                if (!CheckCondition(objSubject, sConditionName, objConditionValue))
                {
                    blnPass = false;
                    break;
                }
            }
            return blnPass;
        }

        /// <summary>
        /// Checks one filter condition against the subject. Each filter needs to
        /// implemnt this method to perform the condition checks by their name.
        /// </summary>
        /// <param name="objSubject">The item to be checked.</param>
        /// <param name="sConditionName">The condition name.</param>
        /// <param name="objConditionValue">The condition value.</param>
        /// <returns>True if the condition is met, otherwise false.</returns>
        protected abstract bool CheckCondition(Object objSubject, string sConditionName, object objConditionValue);

    }
}
