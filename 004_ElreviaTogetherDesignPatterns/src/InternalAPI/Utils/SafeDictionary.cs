using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Utils
{
	/// <summary>
	/// A dictionary whose indexer gives the default value for a missing key instead of throwing,
	/// so callers can test the lookup for null.
	/// </summary>
	public class SafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDictionary<TKey, TValue>
	{
		public new TValue this[TKey key]
		{
			get
			{
				TValue value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}
	}
}
