using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Nested tables for all keys but the last; the last key maps to an ArrayList of items.
	/// </summary>
	public class KeyItemTable2
	{
		private Hashtable myItemTable = new Hashtable();

		public KeyItemTable2() : base()
		{
		}

		/// <summary>
		/// Keys a, b give table[a][b] as the list. Without ensure, any missing level gives null.
		/// </summary>
		public ArrayList getItemList(bool ensure, params object[] registryKeys)
		{
			if (registryKeys == null || registryKeys.Length == 0)
				return null;

			Hashtable result = ItemTable;
			int i;
			for (i = 0; i < registryKeys.Length - 1 && result != null; i++)
			{
				object key = registryKeys[i];
				Hashtable tmp = null;
				if (key != null)
				{
					tmp = result[key] as Hashtable;
				}

				if (tmp == null)
				{
					if (ensure)
					{
						tmp = new Hashtable();
						result[key] = tmp;
					}
				}

				result = tmp;
			}

			ArrayList itemResult = null;
			if (result != null)
			{
				// A null last key reaches the Hashtable indexer with null.
				object key = registryKeys[registryKeys.Length - 1];
				itemResult = result[key] as ArrayList;
				if (itemResult == null)
				{
					if (ensure)
					{
						itemResult = new ArrayList();
						result[key] = itemResult;
					}
				}
			}

			return itemResult;
		}

		public ICollection Keys
		{
			get { return ItemTable.Keys; }
		}

		protected Hashtable ItemTable
		{
			get { return myItemTable; }
		}
	}
}
