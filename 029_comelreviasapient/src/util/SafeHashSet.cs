using System;
using System.Collections;

namespace com.elrevia.sapient.util
{
	
	public class SafeHashSet : ISafeSet
	{
		public SafeHashSet()
		{
			this.setus = new System.Collections.Hashtable();
		}

		public SafeHashSet(SafeHashSet setkus)
		{
			if (setkus != null)
			{
				// Copies the other set's table, so later changes to either set stay separate.
				this.setus = new System.Collections.Hashtable(setkus.setus);
			}
			else
			{
				this.setus = new System.Collections.Hashtable();
			}
		}

		public bool contains(System.Object x)
		{
			return this.setus.ContainsKey(x);
		}

		public bool sameAs(SafeHashSet setkus)
		{
			// Equal when both sets hold the same elements.
			if (setkus == null || setkus.setus.Count != this.setus.Count)
				return false;
			foreach (System.Object x in this.setus.Keys)
				if (!setkus.setus.ContainsKey(x))
					return false;
			return true;
		}

		public void  add(System.Object x)
		{
			if (!this.setus.ContainsKey(x))
			{
				// Each element is stored as both key and value. A Hashtable rejects a null key.
				this.setus.Add(x, x);
			}
		}  
		
		public void  remove(System.Object x)
		{
			if (this.setus.ContainsKey(x))
			{
				this.setus.Remove(x);
			}
		}  

		public void  addAll(ISafeSet setkus)
		{
			if (setkus != null)
			{
				// addAll and removeAll cast the argument to SafeHashSet, so any other ISafeSet
				// makes the cast throw.
				System.Collections.IEnumerator enumkus = ((SafeHashSet) setkus).setus.Keys.GetEnumerator();
				while (enumkus.MoveNext())
				{
					this.add(enumkus.Current);
				}
			}
		}  
		
		public void  retainAll(ISafeSet setkus)
		{
			if (setkus != null)
			{
				// Keys are gathered first and removed after the loop, because changing the
				// Hashtable while enumerating its keys makes the enumerator throw.
				System.Collections.ArrayList remkeys = new System.Collections.ArrayList();
				System.Collections.IEnumerator enumkus = this.setus.Keys.GetEnumerator();
				while (enumkus.MoveNext())
				{
					System.Object x = enumkus.Current;
					if (!setkus.contains(x))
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
					enumkus = remkeys.GetEnumerator();
					while (enumkus.MoveNext())
					{
						this.remove(enumkus.Current);
					}
				}
			}
		}  
		
		public void  removeAll(ISafeSet setkus)
		{
			if (setkus != null)
			{
				System.Collections.IEnumerator enumkus = ((SafeHashSet) setkus).setus.Keys.GetEnumerator();
				while (enumkus.MoveNext())
				{
					this.remove(enumkus.Current);
				}
			}
		}  

		private System.Collections.Hashtable setus;
	}
}
