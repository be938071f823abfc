/*
 * Stores set members as keys of a Hashtable, each mapped to itself, so membership follows the
 * keys' Equals and GetHashCode. addAll and removeAll cast the other set to SafeHashSet and read
 * its table directly, so they require that concrete type; retainAll only calls the other set's
 * contains.
 */
using System;
using System.Collections;

namespace com.elrevia.sapient.util
{
	
	public class SafeHashSet : ISafeSet
	{
		public SafeHashSet()
		{
			this.table = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Copies the key entries into a new table, so later adds and removes do not affect the
		/// source; the member objects themselves are shared. A null source gives an empty set.
		/// </summary>
		public SafeHashSet(SafeHashSet other)
		{
			if (other != null)
			{
				this.table = new System.Collections.Hashtable(other.table);
			}
			else
			{
				this.table = new System.Collections.Hashtable();
			}
		}

		public bool contains(System.Object x)
		{
			return this.table.ContainsKey(x);
		}

		/// <summary>
		/// Equal counts plus every key of this set found in the other means both hold the same
		/// members.
		/// </summary>
		public bool sameAs(SafeHashSet other)
		{
			// Equal when both sets hold the same elements.
			if (other == null || other.table.Count != this.table.Count)
				return false;
			foreach (System.Object x in this.table.Keys)
				if (!other.table.ContainsKey(x))
					return false;
			return true;
		}

		public void  add(System.Object x)
		{
			// Checking first avoids the ArgumentException Hashtable.Add throws for an existing
			// key, so a repeated add is a no-op.
			if (!this.table.ContainsKey(x))
			{
				this.table.Add(x, x);
			}
		}  
		
		public void  remove(System.Object x)
		{
			if (this.table.ContainsKey(x))
			{
				this.table.Remove(x);
			}
		}  

		public void  addAll(ISafeSet other)
		{
			if (other != null)
			{
				// Throws InvalidCastException if the other set is not a SafeHashSet.
				System.Collections.IEnumerator keys = ((SafeHashSet) other).table.Keys.GetEnumerator();
				while (keys.MoveNext())
				{
					this.add(keys.Current);
				}
			}
		}  
		
		public void  retainAll(ISafeSet other)
		{
			if (other != null)
			{
				// Keys to drop are gathered first and removed after the scan, because changing a
				// Hashtable while enumerating its keys makes the enumerator fail.
				System.Collections.ArrayList remkeys = new System.Collections.ArrayList();
				System.Collections.IEnumerator keys = this.table.Keys.GetEnumerator();
				while (keys.MoveNext())
				{
					System.Object x = keys.Current;
					if (!other.contains(x))
					{
						if (remkeys == null)
						{
							remkeys = new System.Collections.ArrayList();
						}
						remkeys.Add(x);
					}
				}
				if (remkeys != null)
				{
					keys = remkeys.GetEnumerator();
					while (keys.MoveNext())
					{
						this.remove(keys.Current);
					}
				}
			}
		}  
		
		public void  removeAll(ISafeSet other)
		{
			if (other != null)
			{
				System.Collections.IEnumerator keys = ((SafeHashSet) other).table.Keys.GetEnumerator();
				while (keys.MoveNext())
				{
					this.remove(keys.Current);
				}
			}
		}  

		private System.Collections.Hashtable table;
	}
}
