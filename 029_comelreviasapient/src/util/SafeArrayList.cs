/*
 * Keeps objects in one private ArrayList behind the ISafeList methods: append, insert, indexed
 * read, Equals-based membership, bulk removal and copying into a caller array. removeAll builds a
 * new list and swaps it in rather than deleting in place.
 */
using System;
using System.Collections;

namespace com.elrevia.sapient.util
{
	
	public class SafeArrayList : ISafeList
	{
		public bool Empty
		{
			get
			{
				return myList.Count == 0;
			}
			
		}
		
		public SafeArrayList()
		{
			myList = new ArrayList();
		}

		/// <summary>
		/// Copies the array's elements in order; a null array throws on its Length.
		/// </summary>
		public SafeArrayList(System.Object[] collection)
		{
			myList = new ArrayList();
			for (int idx = 0; idx < collection.Length; idx++)
			{
				myList.Add(collection[idx]);
			}
		}
		
		public SafeArrayList(int capacity)
		{
			myList = new ArrayList(capacity);
		}
		
		public int size()
		{
			return myList.Count;
		}
		
		public System.Object getItem(int index)
		{
			return myList[index];
		}
		
		public bool add(System.Object obj)
		{
			myList.Add(obj);
			// Returns true on every call, since appending to an ArrayList either succeeds or
			// throws.
			return true;
		}
		
		public void  add(int index, System.Object obj)
		{
			myList.Insert(index, obj);
		}
		
		/// <summary>
		/// A too-short array is replaced by a new one of the same element type and exact length. A
		/// longer one gets null just after the last item, e.g. a 5-slot array holding 3 items has
		/// slot 3 nulled. Items must fit the array's element type, else Array.Copy throws.
		/// </summary>
		public System.Object[] toArray(System.Object[] col)
		{
			System.Object[] result = (Object[])myList.ToArray();
			
			if (col.Length < result.Length)
				col = (System.Object[]) System.Array.CreateInstance(col.GetType().GetElementType(), result.Length);
			
            System.Array.Copy(result, 0, col, 0, result.Length);
			
			if (col.Length > result.Length)
				col[result.Length] = null;
			
			return col;
		}
		
		/// <summary>
		/// Asks the given list about each element, so every duplicate of a matching value is
		/// dropped; the field is replaced only when at least one element went.
		/// </summary>
		public bool removeAll(ISafeList col)
		{
			bool bModified = false;
			ArrayList kept = new ArrayList();
			for (int i = 0; i < myList.Count; i++)
			{
				if (col.contains(myList[i]))
				{
					bModified = true;
				}
				else
				{
					kept.Add(myList[i]);	 
				}
			}
			
			if (bModified)
			{
				myList = kept;
			}
			return bModified;
		}
		
		/// <summary>
		/// A null argument matches only null slots; otherwise the argument's own Equals decides.
		/// </summary>
		public bool contains(System.Object obj)
		{
			for (int i = 0; i < myList.Count; i++)
			{
				if (obj == null)
				{
					if (myList[i] == null)
					{
						return true;
					}
				}
				else
				{
					if (obj.Equals(myList[i]))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		public void  clear()
		{
			myList.Clear();
		}
		
		private ArrayList myList = null;
	}
}
