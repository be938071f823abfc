/*
 * Keeps two static lookups for autodependency entries: one by UIN, and one that groups entries
 * under the SCI element they originate from. The put and remove methods update both lookups
 * together. Entries live until they are removed by UIN, removed by origin, or wiped by clearAll.
 */
using System.Collections.Generic;
using Elrevia.SCI;
using System.Collections;
namespace Elrevia.Together.ModelPerformers.Basics {
	public class AutodependencyCache {
		private static Hashtable ourCache = new Hashtable();
		private static Dictionary<SciElement, List<AutodependencyCacheEntry>> ourCacheByOrigin = new Dictionary<SciElement, List<AutodependencyCacheEntry>>();
		public static void putAutodependency(string uin, SciElement origin, SciElement source, SciElement destination) {
			AutodependencyCacheEntry ends = new AutodependencyCacheEntry(uin, origin, source, destination);
			AutodependencyCache.putAutodependency(uin, ends);
		}

		public static void putAutodependency(string uin, AutodependencyCacheEntry ends) {
			// A second put with the same UIN replaces the entry in this table.
			ourCache[uin] = ends;

			// pastreaza si o cache structurata pe holder (element dependency)
			SciElement holder = ends.Origin;
			// Origin must be non-null, since Dictionary.TryGetValue throws ArgumentNullException
			// on a null key.
			List<AutodependencyCacheEntry> val;
			if (!ourCacheByOrigin.TryGetValue(holder, out val)) {
				val = new List<AutodependencyCacheEntry>();
				ourCacheByOrigin.Add(holder, val);
			}
			// Contains uses AutodependencyCacheEntry.Equals, so an entry with the same Source and
			// Destination as one already listed is not added to this origin a second time.
			if (!val.Contains(ends)) {
				val.Add(ends);
			}
		}

		public static AutodependencyCacheEntry getAutodependency(string uin) {
			// Hashtable returns null for an unknown key, and the as cast turns any other type into
			// null, so a miss yields null.
			return ourCache[uin] as AutodependencyCacheEntry;
		}

		public static AutodependencyCacheEntry getAutodependency(SciElement origin) {
			List<AutodependencyCacheEntry> list;
			ourCacheByOrigin.TryGetValue(origin, out list);

			if (list != null) {
				// Returns the first entry stored for the origin. Lists get an entry as soon as
				// they are created and are deleted once emptied, so a list found here is never
				// empty.
				return list[0];
			}

			return null;
		}

		public static ICollection<AutodependencyCacheEntry> getAutodependenciesFrom(SciElement origin) {
			List<AutodependencyCacheEntry> list;
			// An unknown origin gets an empty list rather than null, so callers can always iterate
			// the result.
			if (!ourCacheByOrigin.TryGetValue(origin, out list)) {
				list = new List<AutodependencyCacheEntry>();
			}

			return list.AsReadOnly();
		}

		public static void remove(string uin) {
			AutodependencyCacheEntry ends = ourCache[uin] as AutodependencyCacheEntry;
			if (ends != null) {
				if (ends.Origin != null) {
					// Drops only this entry from its origin list, and the list itself once empty.
					List<AutodependencyCacheEntry> list;
					if (ourCacheByOrigin.TryGetValue(ends.Origin, out list)) {
						list.RemoveAll(e => object.ReferenceEquals(e, ends));
						if (list.Count == 0) {
							ourCacheByOrigin.Remove(ends.Origin);
						}
					}
				}
				ourCache.Remove(uin);
			}
		}

		public static void remove(SciElement origin) {
			// Each of the origin's entries is dropped from the UIN table first, and the origin
			// list is removed from the dictionary only after the loop. The read-only view
			// therefore does not change while it is being iterated.
			ICollection<AutodependencyCacheEntry> entries = getAutodependenciesFrom(origin);
			foreach (AutodependencyCacheEntry ends in entries) {
				if (ends.Uin != null) {
					ourCache.Remove(ends.Uin);
				}
			}
			ourCacheByOrigin.Remove(origin);
		}

		public static void clearAll() {
			ourCache.Clear();
			ourCacheByOrigin.Clear();
		}
	}
}
