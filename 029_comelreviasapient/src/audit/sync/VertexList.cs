/*
 * Growable list of GraphVertex references used as a lock set. It supports intersection by
 * reference equality, stack-style push and pop, and a cached array copy. Every mutating path
 * clears cachedValue, so toArray rebuilds its copy after a change.
 */
namespace com.elrevia.sapient.audit.sync
{
	using System;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core.plugin.audit;
	using com.elrevia.sapient.util;
	
	public class VertexList
	{
		private GraphVertex[] arr;
		private int used;
		private GraphVertex[] cachedValue;
		
		public VertexList()
		{
			arr = new GraphVertex[8];
			used = 0;
		}

		
		/// <summary>
		/// Adopts the array as backing storage without copying; later remove calls shift elements
		/// inside the caller's array.
		/// </summary>
		public void  setItem(GraphVertex[] a)
		{
			cachedValue = null;
			arr = a;
			used = a.Length;
		}
		
		public GraphVertex getItem(int i)
		{
			return arr[i];
		}

		
		public int size()
		{
			return used;
		}

		
		public bool empty()
		{
			return used == 0;
		}

		
		public void  clear()
		{
			cachedValue = null;
			used = 0;
		}
		
		public bool equalsToArray(GraphVertex[] a)
		{
			if (used != a.Length)
				return false;
			GraphVertex[] current = arr;
			for (int i = used; --i >= 0; )
			{
				if (a[i] != current[i])
					return false;
			}
			return true;
		}
		
		public void  intersect(GraphVertex[] a)
		{
			// Iterates from the end so that remove(i) only shifts elements already checked. For
			// example, [A,B,C] intersected with [C,A] removes B and leaves [A,C].
			for (int i = used; --i >= 0; )
			{
				int j;
				for (j = a.Length; --j >= 0; )
				{
					if (arr[i] == a[j])
						break;
				}
				if (j < 0)
				{
					// not found in array 'a'
					remove(i);
				}
			}
		}
		
		public bool emptyIntersectionWith(GraphVertex[] a)
		{
			GraphVertex[] current = arr;
			for (int i = used; --i >= 0; )
			{
				for (int j = a.Length; --j >= 0; )
				{
					if (current[i] == a[j])
					{
						return false;
					}
				}
			}
			return true;
		}
		
		public void  remove(int pos)
		{
			cachedValue = null;
			// Shifts the later elements left by one; the old last slot keeps its value but falls
			// outside used.
			for (int i = pos, j = used - 1; i < j; ++i)
			{
				arr[i] = arr[i + 1];
			}
			used -= 1;
		}
		
		public void  push(GraphVertex v)
		{
			cachedValue = null;
			if (used == arr.Length)
			{
				// Resize array.
				GraphVertex[] bigger = new GraphVertex[used * 2 + 1];
				for (int i = used; --i >= 0; )
				{
					bigger[i] = arr[i];
				}
				arr = bigger;
			}
			arr[used++] = v;
		}
		
		public GraphVertex pop()
		{
			cachedValue = null;
			return arr[--used];
		}
		
		public GraphVertex top()
		{
			return arr[used - 1];
		}
		
		public GraphVertex[] toArray()
		{
			// Returns the same array instance until the next mutation, so every caller in between
			// shares it.
			if (cachedValue != null)
				return cachedValue;
			GraphVertex[] ret = new GraphVertex[used];
			Array.Copy(arr, 0, ret, 0, used);
			cachedValue = ret;
			return ret;
		}
	}
}
