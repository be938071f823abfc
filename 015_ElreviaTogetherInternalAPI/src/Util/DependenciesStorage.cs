/*
 * Keeps, for each int key, a set of int values held as an inner Hashtable whose keys are the
 * values. Get returns a copied list, which is empty for an unknown key, and Remove(key, val) drops
 * a key once its set is empty.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Enums;


namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// Stores the sets of ids that depend on a given id.
	/// </summary>
	public class DependenciesStorage : IDependenciesStorage
	{

		private Hashtable m_Data = new Hashtable();		

		public IIdEnumerator Get(int key)
		{
			ArrayList keys = new ArrayList();

			Hashtable valKeys = m_Data[key] as Hashtable;
			if (valKeys != null)
			{
				keys.AddRange( valKeys.Keys);
			}

			return new IdEnumerator( keys);
		}

		public void Put(int key, int val)
		{
			Hashtable valKeys = m_Data[key] as Hashtable;
			if (valKeys == null)
			{
				valKeys = new Hashtable();
				m_Data[key] = valKeys;
			}
			
			// Storing val as its own key makes a repeated Put of the same pair a no-op.
			valKeys[val] = val;
		}

		public void Remove(int key)
		{
			m_Data.Remove( key);
		}

		public void Remove(int key, int val)
		{
			Hashtable valKeys = m_Data[key] as Hashtable;
			if (valKeys != null)
			{
				valKeys.Remove(val);
				if (valKeys.Keys.Count == 0)
				{
					m_Data.Remove(key);
				}
			}
		}
	}
}
