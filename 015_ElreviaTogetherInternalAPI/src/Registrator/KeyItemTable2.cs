/*
 * Stores item lists at the end of key paths: every key except the last selects a nested Hashtable,
 * and the last key selects an ArrayList. With ensure true, missing levels and the list are
 * created; otherwise any missing step gives null.
 */
using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	public class KeyItemTable2
	{
		private Hashtable myItemTable = new Hashtable();

		public KeyItemTable2() : base()
		{
		}

		public ArrayList getItemList(bool ensure, params object[] registryKeys)
		{
			if (registryKeys == null || registryKeys.Length == 0)
				return null;

			Hashtable result = ItemTable;
			int i;
			for (i = 0; i < registryKeys.Length - 1 && result != null; i++)
			{
				object key = registryKeys[i];
				Hashtable subTable = null;
				if (key != null)
				{
					subTable = result[key] as Hashtable;
				}

				if (subTable == null)
				{
					if (ensure)
					{
						subTable = new Hashtable();
						result[key] = subTable;
					}
				}

				result = subTable;
			}

			ArrayList itemResult = null;
			if (result != null)
			{
				// For keys (a, b) the list sits at root[a][b]; a single key (a) puts it directly
				// at root[a], so Keys then lists the item keys themselves.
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
