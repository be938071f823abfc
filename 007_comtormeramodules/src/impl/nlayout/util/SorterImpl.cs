/*
 * Integer sorting, key-based sorting and small array helpers. sort(int[]) reorders an array in
 * place by insertion. The keyed sorts bucket items by their int key in a SortedList of
 * MutableInteger wrappers, then read the buckets in key order. They return either the reordered
 * objects or their original indexes, and items with equal keys keep their input order.
 */
namespace com.tormera.modules.impl.nlayout.util 
{
	using System;
	using System.Collections;
	using com.tormera.modules.nlayout.geometry;
	using com.tormera.modules.nlayout.util;
	
	/// <summary> </summary>
	public class SorterImpl:Sorter
	{
		public virtual void sort(System.Int32[] array)
		{
			if ((array == null) || (array.Length == 0))
				return ;
			
			System.Collections.ArrayList sorted = new System.Collections.ArrayList();
			for (int i = 0; i < array.Length; i++)
			{
				int value = array[i];
				
				int insertionPoint = 0;
				// The scan stops only at a strictly greater value, so an equal value goes after
				// those already placed: inserting 5 into [3,5,7] gives [3,5,5,7].
				while (insertionPoint < sorted.Count)
				{
					MutableInteger omi = (MutableInteger) sorted[insertionPoint];
					if (omi.Value > value)
						break;
					insertionPoint++;
				}
				
				MutableInteger mi = new MutableInteger();

				mi.Value = value;

				sorted.Insert(insertionPoint, mi);
			}
			
			for (int i = 0; i < sorted.Count; i++)
			{
				array[i] = ((MutableInteger) sorted[i]).Value;
			}
		}
		
		/// <summary>
		/// Lists of zero or one item come back as a copy without the keys being checked. Otherwise
		/// null is returned when keys is null or its length differs from the count.
		/// </summary>
		public virtual System.Collections.ArrayList sort(System.Collections.IList objectsToSort, System.Int32[] keys, bool direction)
		{
			if (objectsToSort == null)
				return null;
			
			if (objectsToSort.Count <= 1)
				return new System.Collections.ArrayList(objectsToSort);
			
			return sort(objectsToSort.GetEnumerator(), objectsToSort.Count, keys, direction);
		}
		
		private System.Collections.ArrayList sort(System.Collections.IEnumerator objectsToSort, int amount, System.Int32[] keys, bool direction)
		{
			if (keys == null || amount != keys.Length)
				return null;
			
			System.Collections.SortedList map = new System.Collections.SortedList();
			
			for (int i = 0; i < amount; i++)
			{
				MutableInteger mi = new MutableInteger();
				mi.Value = keys[i];
				// A fresh MutableInteger lookup finds an existing bucket only through the
				// SortedList's comparison of keys.
				System.Collections.ArrayList l = (System.Collections.ArrayList) map[mi];
				if (l == null)
				{
					l = new System.Collections.ArrayList();
					map[mi] = l;
				}
				// The enumerator advances in step with the loop, so keys[i] belongs to the i-th
				// enumerated object.
				objectsToSort.MoveNext();
				l.Add(objectsToSort.Current);
			}
			
			System.Collections.ArrayList resultList = new System.Collections.ArrayList(amount);
			System.Collections.IEnumerator vals = map.Keys.GetEnumerator();
			while (vals.MoveNext())
			{
				System.Collections.ArrayList l = (System.Collections.ArrayList) map[vals.Current];
				
				// Ascending order appends each bucket, while descending inserts each at the front,
				// reversing the buckets but not their contents: keys [2,1,2] on [a,b,c] give b,a,c
				// or a,c,b.
				if (direction)
					resultList.AddRange(l);
				else
					resultList.InsertRange(0, l);
			}
			
			return resultList;
		}
		
		/// <summary>
		/// Returns original indexes in ascending key order instead of moving objects, so keys
		/// [3,1,3] give [1,0,2]. Null arrays or differing lengths give null.
		/// </summary>
		public virtual int[] sort(System.Object[] objectsToSort, System.Int32[] keys)
		{
			if (objectsToSort == null || keys == null || objectsToSort.Length != keys.Length)
				return null;
			
			int[] result = new int[objectsToSort.Length];
			
			if (objectsToSort.Length == 0)
				return result;
			
			if (objectsToSort.Length <= 1)
			{
				result[0] = 0;
				return result;
			}
			
			int amount = keys.Length;
			
			System.Collections.SortedList map = new System.Collections.SortedList();
			
			for (int i = 0; i < amount; i++)
			{
				MutableInteger mi = new MutableInteger();
				mi.Value = keys[i];
				System.Collections.ArrayList l = (System.Collections.ArrayList) map[mi];
				if (l == null)
				{
					l = new System.Collections.ArrayList();
					map[mi] = l;
				}
				MutableInteger miIndex = new MutableInteger();

				miIndex.Value = i;

				l.Add(miIndex);
			}
			
			System.Collections.IEnumerator vals = map.Keys.GetEnumerator();
			int resultIndex = 0;
			while (vals.MoveNext())
			{
				System.Collections.ArrayList indexesList = (System.Collections.ArrayList) map[vals.Current];
				for (int i = 0; i < indexesList.Count; i++)
				{
					MutableInteger miIndex = (MutableInteger) indexesList[i];
					result[resultIndex] = miIndex.Value;
					resultIndex++;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Sorts 45 random values and prints them, then prints the strings in the order given by
		/// the keyed index sort, all to standard error.
		/// </summary>
		public void main(System.String[] s)
		{
			int count = 45;
			
			int[] toBeSorted = new int[count];
			
			int i;
			
			for (i = 0; i < toBeSorted.Length; i++)
			{
				toBeSorted[i] = (int) (SupportClass.Random.NextDouble() * 1000.0);
			}
			
			SorterImpl st = new SorterImpl();
			
			st.sort(toBeSorted);
			
			System.Console.Error.WriteLine();
			for (i = 0; i < toBeSorted.Length; i++)
			{
				System.Console.Error.Write(toBeSorted[i] + "  ");
			}
			
			System.String[] strings = new System.String[count];
			int[] keys = new int[count];
			for (i = 0; i < count; i++)
			{
				keys[i] = (int) (SupportClass.Random.NextDouble() * 45.0);
				strings[i] = keys[i] + "";
			}
			
			int[] indexes = st.sort(strings, keys);
			
			for (int j = 0; j < count; j++)
			{
				System.Console.Error.Write("\n\t" + strings[indexes[j]]);
			}
			System.Console.Error.WriteLine();
		}
		
		/// <summary>
		/// Returns the first matching index, or -1 for a null array or no match.
		/// </summary>
		public virtual int linearSearch(System.SByte[] toBeSearchThrough, System.SByte value)
		{
			if (toBeSearchThrough == null)
				return - 1;
			for (int i = 0; i < toBeSearchThrough.Length; i++)
			{
				if (toBeSearchThrough[i] == value)
					return i;
			}
			return - 1;
		}
		
		public virtual void fill(int[] array, int value)
		{
			if (array == null)
				return ;
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = value;
			}
		}
	}
}
