using System;
using System.Collections;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// LinkedHashtable is Hashtalble containing element on the same position as they had been added in the Hashtable.
	/// </summary>
	public class LinkedHashtable : Hashtable
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public LinkedHashtable() {}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public LinkedHashtable(LinkedHashtable table) : this()
		{
			this.AddAll(table);
		}

		public void AddAll(LinkedHashtable table)
		{
			foreach (object key in table.Keys)
			{
				// Add ignores keys that are already present, so AddAll keeps existing values.
				Add(key, table[key]);
			}
		}

		/// <summary>
		/// Adds a key with a null value; a key that already exists is left untouched.
		/// </summary>
		public void Add(object key)
		{
			this.Add( key, null);
		}

		public void AddRange( ICollection collection)
		{
			if ( collection != null)
			{
				IEnumerator enumerator = collection.GetEnumerator();
				while ( enumerator.MoveNext())
				{
					Add( enumerator.Current);
				}
			}
		}

		///<inheritdoc/>
		public override void Add ( object key, object val)
		{
			// Unlike Hashtable, a duplicate key is skipped quietly instead of throwing.
			if (!Contains(key))
			{
				myList.Add( key);
				base.Add (key, val);
			}			
		}
		
		/// <summary>
		/// Adds an element with the specified key and value into the Hashtable, if a key for this element does not exist. In this case
		/// element will be added at the end of the table. If a key for this element exist, its value will be changed, but it will remain  
		/// on its old position in the Hashtable.
		/// </summary>
		/// <param name="key">The key of the element.</param>
		public override object this[object key]
		{
			get
			{
				return base[key];
			}
			set
			{
				// A new key goes last; setting an existing key keeps its position.
				if (!Contains(key))
				{
					myList.Add(key);
				}
				base[key] = value;
			}
		}

		/// <summary>
		/// Removes all elements from the Hashtable.
		/// </summary>
		public override void Clear()
		{
			myList.Clear();
			base.Clear();
		}

		/// <summary>
		/// Removes the element with the specified key from the Hashtable.
		/// </summary>
		/// <param name="o">The key of the element to remove.</param>
		public override void Remove(object o)
		{
			base.Remove(o);
			// List removal is linear in size.
			myList.Remove(o);
		}

		/// <summary>
		/// Gets a collection containing the keys in the Hashtable.
		/// </summary>
		public override ICollection Keys
		{
			// Returns the live list, so changes made through it break the link with the table.
			get { return myList; }
		}

		/// <summary>
		/// Gets a collection containing the values in the Hashtable. The elements in this collection are ordered
		/// in the same order as the corresponding keys in the Hashtable.
		/// </summary>
		public override ICollection Values
		{
			get
			{
				ArrayList vals = new ArrayList();
				foreach (object key in myList)
				{
					vals.Add(this[key]);
				}
				return vals;
			}
		}

		public Array ValuesToArray( Type type)
		{
			return ((ArrayList) Values).ToArray( type);
		}

		private ArrayList myList = new ArrayList();
	}
}
