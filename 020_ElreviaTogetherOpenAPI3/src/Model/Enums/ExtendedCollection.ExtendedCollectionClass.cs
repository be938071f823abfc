/*
 * Collection that keeps insertion order and drops duplicates. A list holds the order for
 * enumeration and CopyTo, while a hashtable keyed by the same items answers Contains and blocks
 * repeats. Equality follows each item's Equals and GetHashCode.
 */
using System;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	public class ExtendedCollection : IExtendedCollection, ICollection, IEnumerable
	{
		private ArrayList myList = new ArrayList();

		private Hashtable myTable = new Hashtable();

		public ExtendedCollection()
		{
		}

		/// <summary>
		/// Null items in the source are skipped; the rest are stored with a null value.
		/// </summary>
		public ExtendedCollection(ICollection collection)
		{
			IEnumerator enumerator = collection.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (enumerator.Current != null)
				{
					Add(enumerator.Current, null);
				}
			}
		}

		public ExtendedCollection(object obj)
		{
			Add(obj, null);
		}

		public int Count
		{
			get
			{
				return myList.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return myTable.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return myTable.SyncRoot;
			}
		}

		public void CopyTo(Array array, int index)
		{
			myList.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return myList.GetEnumerator();
		}

		public bool Contains(object obj)
		{
			return myTable.Contains(obj);
		}

		/// <summary>
		/// An equal item is added only once; for example adding 3, 5, 3 gives Count 2 in order 3,
		/// 5. A null key makes the hashtable throw ArgumentNullException.
		/// </summary>
		private void Add(object key, object val)
		{
			if (!myTable.Contains(key))
			{
				myList.Add(key);
				myTable.Add(key, val);
			}
		}

		public void Add(object key)
		{
			Add(key, key);
		}

		public void AddRange(ICollection range)
		{
			IEnumerator enumerator = range.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (enumerator.Current != null)
				{
					Add(enumerator.Current, enumerator.Current);
				}
			}
		}

		/// <summary>
		/// The live internal list, which subclasses pass to their typed enumerators.
		/// </summary>
		protected ICollection Collection
		{
			get
			{
				return myList;
			}
		}
	}
}
