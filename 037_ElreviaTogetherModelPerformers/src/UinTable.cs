/*
 * One lazily created, process-wide map from a unique name to its previous name. The Hashtable
 * indexer returns null for unknown keys, so GetPreviousUin returns null for them.
 */
using System.Collections;

namespace Elrevia.Together.ModelPerformers
{
	internal class UinTable
	{
		private UinTable()
		{
		}

		public void Clear()
		{
			myUinMap.Clear();
		}

		public void Put(string newUin, string oldUin)
		{
			myUinMap[newUin] = oldUin;
		}

		public string GetPreviousUin(string uin)
		{
			return myUinMap[uin] as string;
		}

		public static UinTable Instance
		{
			get
			{
				if (ourInstance == null)
				{
					ourInstance = new UinTable();
				}
				return ourInstance;
			}
		}

		private static UinTable ourInstance = null;
		private Hashtable myUinMap = new Hashtable();
	}
}
