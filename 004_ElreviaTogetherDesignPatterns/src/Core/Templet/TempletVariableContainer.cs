/*
 * Stores named variables twice: in insertion order in a list for positional lookup, and in a
 * hashtable for name lookup. Both are added to together, so Count and the two indexers stay in
 * step. The ICollection<object> side is read-only: its mutators throw NotSupportedException, and
 * enumeration, Contains and CopyTo work on variable names rather than values.
 */
#region Elrevia Usings

using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.DesignPatterns.InternalAPI.Utils;

#endregion

namespace Elrevia.Together.DesignPatterns.Core.Templet
{
    [Obsolete("Use a dictionary.")]
    internal class TempletVariableContainer : ICollection<object>
    {
        /// <summary>
        ///     Gets variable by position.
        /// </summary>
        /// <param name="nIndex">Variable position.</param>
        /// <returns>Variable value.</returns>
        [Obsolete("Use the collection.")]
        public object this[int nIndex]
        {
            get { return m_arrData[nIndex]; }
        }

        /// <summary>
        ///     Gets variable by name.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <returns>Variable value.</returns>
        public object this[string name]
        {
            // A missing name yields null, as Hashtable does, rather than throwing.
            get { return m_htData[name]; }
        }

        /// <summary>
        ///     Gets variable value by name.
        /// </summary>
        /// <param name="sName">Variable name.</param>
        /// <returns>Variable value.</returns>
        [Obsolete("Use the by-string indexer.")]
        public object GetByName(string sName)
        {
            return m_htData[sName];
        }

        /// <summary>
        ///     Stores variable.
        /// </summary>
        /// <param name="sName">Varible name.</param>
        /// <param name="objVariable">Variable value.</param>
        public void Add(string sName, object objVariable)
        {
            // A name already present is ignored, so the first value stored under a name wins and
            // the list never gets a second entry for it; for example, adding "x"=1 then "x"=2
            // leaves Count at 1 and this["x"] at 1.
            if (!m_htData.ContainsKey(sName))
            {
                m_arrData.Add(objVariable);
                m_htData.Add(sName, objVariable);
            }
        }

        public void Add(object item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object item)
        {
            // Tests names, not values.
            return m_htData.ContainsKey(item);
        }

        public void CopyTo(object[] array, int arrayIndex)
        {
            m_htData.Keys.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_arrData.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(object item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Yields the names in hashtable order, which need not match the insertion order used
            // by the positional indexer.
            return new TypedEnumerator<object>(m_htData.Keys.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_htData.Keys.GetEnumerator();
        }

        // Vector's part
        private ArrayList m_arrData = new ArrayList();

        // Hashtable's part
        private Hashtable m_htData = new Hashtable();
    }
}
