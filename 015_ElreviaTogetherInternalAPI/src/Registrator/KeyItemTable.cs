using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Nested hash tables, one level for each key.
	/// </summary>
	public class KeyItemTable
	{
		private int myShift;
		private Hashtable myItemTable = new Hashtable();

		public KeyItemTable()
		{
		}

		/// <summary>
		/// single stops one level short, so the last key is left for the caller to use in the
		/// returned table.
		/// </summary>
		public KeyItemTable(bool single) : this()
		{
			if (single)
				myShift = 1;
		}

		public Hashtable getItemTable(bool ensure, params object[] registryKeys)
		{
			if (registryKeys == null || registryKeys.Length == 0)
				return null;

			Hashtable result = ItemTable;
			// Null keys are never found. With ensure set, a null key reaches the Hashtable
			// indexer's set.
			for (int i = 0; i < registryKeys.Length - myShift && result != null; i++)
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
