/*
 * Maps a path of keys to nested Hashtables. Missing levels are created when ensure is true, and
 * null is returned otherwise.
 */
using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	public class KeyItemTable
	{
		private int myShift;
		private Hashtable myItemTable = new Hashtable();

		public KeyItemTable()
		{
		}

		public KeyItemTable(bool single) : this()
		{
			// In single mode the walk stops one key early: for keys (a, b, c) it returns
			// root[a][b] instead of root[a][b][c], leaving the last key to the caller.
			if (single)
				myShift = 1;
		}

		public Hashtable getItemTable(bool ensure, params object[] registryKeys)
		{
			if (registryKeys == null || registryKeys.Length == 0)
				return null;

			Hashtable result = ItemTable;
			for (int i = 0; i < registryKeys.Length - myShift && result != null; i++)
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

			return result;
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
