namespace Elrevia.Together.InternalAPI.Util
{
	using System.Collections;

	/// <summary>
	/// Uses a standard hashtable to hold a key with a multiple elements value
	/// </summary>
	public class MultivalueHashtable
	{
		/// <summary>
		/// Each key maps either to a single value or, once it has two or more, to a Hashset of
		/// them; callers must never store a Hashset as a value themselves.
		/// </summary>
		private Hashtable myTable = new Hashtable();

		public MultivalueHashtable()
		{
		}

		/// <summary>
		/// Clears the table of all key/value pairs
		/// </summary>
		public void Clear()
		{
			myTable.Clear();
		}

		/// <summary>
		/// Determines whether the specified key/value pair is in the table.
		/// </summary>
		/// <param name="key">the key</param>
		/// <param name="val">the value</param>
		/// <returns>true if the key/value pair exists, false otherwise</returns>
		public bool contains(object key, object val)
		{
			// Null keys and values are never stored, so asking about them is always false.
			if (key == null || val == null)
				return false;

			bool ok = false;
			object storedVal = myTable[key];
			if (storedVal != null)
			{
				// A key with several values is matched by set membership; a key with one value is
				// matched by Equals.
				if (storedVal is Hashset && (storedVal as Hashset).Contains(val))
					ok = true;
				else if (storedVal.Equals(val))
					ok = true;
			}

			return ok;
		}

		/// <summary>
		/// Determines whether the specified value is in the table.
		/// </summary>
		/// <param name="val">the value</param>
		/// <returns>true if the value exists, false otherwise</returns>
		public bool containsValue(object val)
		{
			if (val == null)
				return false;

			bool ok = false;
			// Stops at the first key whose value or value set holds val.
			foreach (object key in myTable.Keys)
			{
				object storedVal = myTable[key];
				if (storedVal != null)
				{
					if (storedVal is Hashset && (storedVal as Hashset).Contains(val))
					{
						ok = true;
						break;
					}
					else if (storedVal.Equals(val))
					{
						ok = true;
						break;
					}
				}
			}

			return ok;
		}

		/// <summary>
		/// Adds a key/value pair
		/// </summary>
		/// <param name="key">the key</param>
		/// <param name="val">the value</param>
		public void addValue(object key, object val)
		{
			// Null pairs are ignored silently instead of throwing.
			if (key == null || val == null)
				return;

			object storedVal = myTable[key];
			// The first value is stored bare, so keys with one value need no set.
			if (storedVal == null)
			{
				myTable.Add(key, val);
				return;
			}
			
			// On the second distinct value the bare value is moved into a new set; adding a value
			// already present leaves the count unchanged.
			Hashset valuesCollection = storedVal as Hashset;
			if (valuesCollection == null)
			{
				if (storedVal.Equals(val))
					return;
				valuesCollection = new Hashset();
				valuesCollection.Add(storedVal);
				myTable[key] = valuesCollection;
			}

			valuesCollection.Add(val);
		}

		/// <summary>
		/// Removes a key from the table
		/// </summary>
		/// <param name="key">the key</param>
		public void removeKey(object key)
		{
			myTable.Remove(key);
		}

		/// <summary>
		/// Removes a key/value pair
		/// </summary>
		/// <param name="key">the key</param>
		/// <param name="val">the value</param>
		public void removeValue(object key, object val)
		{
			if (key == null)
				return;

			object storedVal = myTable[key];
			if (storedVal == null)
				return;

			Hashset valuesCollection = storedVal as Hashset;
			if (valuesCollection != null)
			{
				valuesCollection.Remove(val);
				// A set that shrinks to one value is turned back into a bare value, so a stored
				// set always holds at least two values.
				if (valuesCollection.Count == 1)
				{
					System.Collections.IEnumerator valEnum = valuesCollection.GetEnumerator();
					while (valEnum.MoveNext())
					{
						myTable[key] = valEnum.Current;
						break;
					}
				}
				return;
			}

			// A bare value is removed together with its key, so no key is left without a value.
			if (storedVal.Equals(val))
				myTable.Remove(key);
		}

		/// <summary>
		/// Removes all occurences of a value.
		/// </summary>
		/// <param name="val">the value</param>
		public void removeValues(object val)
		{
			// Keys are copied first because removeValue may replace or remove entries while they
			// are iterated.
			ArrayList keys = new ArrayList(myTable.Keys);
			foreach (object key in keys)
			{
				removeValue(key, val);
			}
		}

		/// <summary>
		/// Gets the first value corresponding to a particular Key
		/// </summary>
		/// <param name="key">the key</param>
		/// <returns>the first value</returns>
		public object getFirstValue(object key)
		{
			object val = null;
			object storedVal = myTable[key];
			if (storedVal != null)
			{
				Hashset valuesCollection = storedVal as Hashset;
				if (valuesCollection != null)
				{
					// Hashset order is not defined, so "first" means any one of the key's values,
					// not the first one added.
					IEnumerator valEnum = valuesCollection.GetEnumerator();
					valEnum.MoveNext();
					val = valEnum.Current;
				}
				else
				{
					val = storedVal;
				}
			}

			return val;
		}

		/// <summary>
		/// Gets all the values corresponding to a particular Key
		/// </summary>
		/// <param name="key">the key</param>
		/// <returns>a collection containing all the values corresponding to the key</returns>
		public ICollection getValueCollection(object key)
		{
			// Always returns a new list, which is empty for an unknown key; changing it does not
			// affect the table.
			ArrayList valueCollection = new ArrayList();

			object storedVal = myTable[key];
			if (storedVal != null)
			{
				Hashset valuesCollection = storedVal as Hashset;
				if (valuesCollection != null)
				{
					valueCollection.AddRange((ICollection)valuesCollection);
				}
				else
				{
					valueCollection.Add(storedVal);
				}
			}

			return valueCollection;
		}

		/// <summary>
		/// Returns a collection containing all associated values
		/// </summary>
		/// <returns>values collection</returns>
		public ICollection getValueCollection()
		{
			ArrayList valueCollection = new ArrayList();

			foreach (object key in myTable.Keys)
			{
				valueCollection.AddRange(getValueCollection(key));
			}

			return valueCollection;
		}

		/// <summary>
		/// Returns the corresponding values enumerator
		/// </summary>
		/// <param name="key">the key</param>
		/// <returns>an enumeration of all the values correspondent to the key</returns>
		public IEnumerator getValueEnumerator(object key)
		{
			ICollection valuesColl = getValueCollection(key);
			return valuesColl.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumertion of the table's keys
		/// </summary>
		/// <returns>keys enumeration</returns>
		public IEnumerator getKeyEnumerator()
		{
			return myTable.Keys.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumertion of the table's keys for a certain value
		/// </summary>
		/// <param name="val">the value</param>
		/// <returns>keys enumeration</returns>
		public IEnumerator getKeyEnumerator(object val)
		{
			ArrayList arr = new ArrayList();
			foreach (object key in myTable.Keys)
			{
				// Collects every key that holds val, either alone or inside its set.
				object storedVal = myTable[key];
				if (storedVal != null)
				{
					Hashset valuesCollection = storedVal as Hashset;
					if (valuesCollection != null)
					{
						if (valuesCollection.Contains(val))
							arr.Add(key);
					}
					else if (storedVal.Equals(val))
					{
						arr.Add(key);
					}
				}
			}

			return arr.GetEnumerator();
		}

		/// <summary>
		/// Gets the number of keys held in the table
		/// </summary>
		/// <returns>number of keys</returns>
		public int getKeyCount()
		{
			return myTable.Count;
		}
		
		/// <summary>
		/// Gets all the keys contained in the table
		/// </summary>
		/// <returns>the keys collection</returns>
		public ICollection getKeys()
		{
			// This is the live key collection of the underlying table, not a copy.
			return myTable.Keys;
		}
		
		/// <summary>
		/// Gets the number of values held in the table for a key
		/// </summary>
		/// <param name="key">the key</param>
		/// <returns>number of values</returns>
		public int getValueCount(object key)
		{
			int val = 0;
			object storedVal = myTable[key];
			if (storedVal != null)
			{
				Hashset valuesCollection = storedVal as Hashset;
				if (valuesCollection != null)
				{
					val = valuesCollection.Count;
				}
				else
				{
					val = 1;
				}
			}

			return val;
		}
	}
}
