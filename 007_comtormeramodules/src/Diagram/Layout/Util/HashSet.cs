/*
 * Implements an unordered set of non-null objects on top of a Hashtable whose keys are the
 * elements and whose values are all null. Adds ignore null and elements already present, and
 * removes ignore null. Enumeration, copying and ToArray all read the table's key collection, so
 * element order follows the Hashtable's hashing. The static Intersect, Subtract and Add build a
 * new set from two inputs and leave both inputs unchanged.
 */
using System;
using System.Collections;
using System.Text;

namespace Diagram.Layout.Util
{
    /// <summary>
    /// Implements ICollection so one set can be passed to another set's range methods or to its
    /// copying constructor.
    /// </summary>
    public class HashSet : ICollection
    {
        public HashSet()
            : this(10, 1.0f)
        {
        }

        public HashSet(int capacity)
            : this(capacity, 1.0f)
        {
        }

        public HashSet(int capacity, float loadFactor)
        {
            // The load factor goes straight to Hashtable, which accepts 0.1 to 1.0; the
            // parameterless and capacity-only constructors pass 1.0.
            myData = new Hashtable(capacity, loadFactor);
        }

        public HashSet(ICollection collection)
            : this((collection != null) ? collection.Count : 10)
        {
            if (collection != null)
            {
                IEnumerator i = collection.GetEnumerator();
                while (i.MoveNext())
                {
                    Add(i.Current);
                }
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return myData.IsSynchronized;
            }
        }

        public int Count
        {
            get
            {
                return myData.Count;
            }
        }

        public void CopyTo(Array array, int index)
        {
            myData.Keys.CopyTo(array, index);
        }

        public Object SyncRoot
        {
            get
            {
                return myData.SyncRoot;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return myData.Keys.GetEnumerator();
        }

        public void Add(Object obj)
        {
            // Nulls are rejected because Hashtable keys cannot be null; an element already present
            // is left as is, so adding it twice keeps Count at one.
            if ((obj != null) && !myData.ContainsKey(obj))
            {
                myData[obj] = null;
            }
        }


        public void AddRange(ICollection collection)
        {
            if (collection != null)
            {
                IEnumerator i = collection.GetEnumerator();
                while (i.MoveNext())
                {
                    Add(i.Current);
                }
            }
        }

        public void Remove(Object obj)
        {
            // The null guard keeps a null key away from Hashtable.Remove; removing an absent
            // element changes nothing.
            if (obj != null)
            {
                myData.Remove(obj);
            }
        }

        public void Clear()
        {
            myData.Clear();
        }

        /// <summary>
        ///   <para>Returns a new set holding the same elements as this set.</para>
        /// </summary>
        /// <returns>a copy of this set</returns>
        public HashSet Clone()
        {
            return new HashSet(this);
        }

        public Array ToArray(Type type)
        {
            // The array is created with the given element type, so the copy throws if an element
            // cannot be stored as that type.
            Array result = Array.CreateInstance(type, myData.Keys.Count);
            myData.Keys.CopyTo(result, 0);
            return result;
        }

        public void RemoveRange(ICollection collection)
        {
            if (collection != null)
            {
                IEnumerator i = collection.GetEnumerator();
                while (i.MoveNext())
                {
                    Remove(i.Current);
                }
            }
        }

        public bool Contains(Object obj)
        {
            return (obj != null) && myData.ContainsKey(obj);
        }

        public override String ToString()
        {
            StringBuilder buffer = new StringBuilder();

            // Commas go only between elements because the counter is compared with the size, so a
            // set of a, b and c prints as "[count = 3 {a,b,c}".
            int setSize = myData.Count;
            buffer.Append("[count = ");
            buffer.Append(setSize);
            buffer.Append(" {");
            int counter = 0;

            IEnumerator i = myData.Keys.GetEnumerator();
            while (i.MoveNext())
            {
                buffer.Append(i.Current.ToString());
                if (++counter < setSize)
                {
                    buffer.Append(",");
                }
            }
            buffer.Append("}");
            return buffer.ToString();
        }

        public static HashSet Intersect(HashSet set1, HashSet set2)
        {
            HashSet res = new HashSet();
            // Membership is checked in both directions, and Add ignores repeats, so each common
            // element appears once in the result; a null set argument throws.
            IEnumerator elements = set1.GetEnumerator();

            while (elements.MoveNext())
            {
                if (set2.Contains(elements.Current))
                {
                    res.Add(elements.Current);
                }
            }

            elements = set2.GetEnumerator();
            while (elements.MoveNext())
            {
                if (set1.Contains(elements.Current))
                {
                    res.Add(elements.Current);
                }
            }
            return res;
        }

        public static HashSet Subtract(HashSet set1, HashSet set2)
        {
            // Works on a copy of set1 so the input is not modified; a null set2 leaves the copy
            // whole because RemoveRange ignores null.
            HashSet res = new HashSet(set1);
            res.RemoveRange(set2);
            return res;
        }

        public static HashSet Add(HashSet set1, HashSet set2)
        {
            // Union: a null set1 gives an empty starting set, and a null set2 adds nothing.
            HashSet res = new HashSet(set1);
            res.AddRange(set2);
            return res;
        }

        private Hashtable myData;
    }
}
