/*
 * A Hashtable that also records key order in a private ArrayList, so Keys and Values enumerate in
 * insertion order and keys can be moved or sorted. Adding a key that is already present changes
 * nothing instead of throwing, and the indexer setter appends unseen keys.
 */
using System;
using System.Collections;
#pragma warning disable 809
namespace Elrevia.Together.DrawingSurface.Util
{
	public class LinkedHashtable: Hashtable
	{
		public LinkedHashtable()
		{
		}

		public void Add(Object key)
		{
			Add(key, null);
		}

		public override void Add(Object key, Object value)
		{
			if(!Contains(key))
			{
				myList.Add(key);
				base.Add(key, value);
			}
		}

		public void AddAll(LinkedHashtable table)
		{
			foreach(object key in table.Keys)
			{
				Add(key, table[key]);
			}
		}

		public override Object this[Object key]
		{
			get
			{
				return base[key];
			}
			set
			{
				if(!Contains(key))
				{
					myList.Add(key);
				}
				base[key] = value;
			}
		}

		public override void Clear()
		{
			myList.Clear();
			base.Clear();
		}

		public override void Remove(Object key)
		{
			base.Remove(key);
			int index = myList.IndexOf(key);
			if(index != -1)
			{
				myList.RemoveAt(index);
			}
		}

		public void RemoveAll(ICollection objects)
		{
			foreach(Object key in objects)
			{
				Remove(key);
			}
		}

		public void ReplaceValue(Object key, Object value)
		{
			if(Contains(key))
			{
				this[key] = value;
			}
		}

		public void MoveKey(Object key, int index)
		{
			Insert(key, null, index);
		}

		/// <summary>
		/// An existing key keeps its value and only moves, while a new key is added with the value.
		/// The index counts after removal and is clamped to the end, so keys [a,b,c] with Insert(a,
		/// v, 5) become [b,c,a].
		/// </summary>
		public void Insert(Object key, Object value, int index)
		{
			if(Contains(key))
			{
				myList.Remove(key);
			}
			else
			{
				base.Add(key, value);
			}
			if(index > myList.Count)
			{
				index = myList.Count;
			}
			myList.Insert(index, key);
		}

		/// <summary>
		/// Returns the live internal list, not a copy.
		/// </summary>
		public override ICollection Keys
		{
			get
			{
				return myList;
			}
		}

		public override ICollection Values
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach(object key in myList)
				{
					list.Add(this[key]);
				}
				return list;
			}
		}

		public int IndexOf(Object obj)
		{
			return myList.IndexOf(obj);
		}

		public object ObjectAt(int index)
		{
			if(index < 0 || index >= myList.Count)
			{
				return null;
			}
			return myList[index];
		}

		/// <summary>
		/// Only the key order changes, and the comparer receives keys.
		/// </summary>
		public void Sort(IComparer comparer)
		{
			SortUtil.StableSort(myList, comparer);
		}

		private ArrayList myList = new ArrayList();
	}
}
