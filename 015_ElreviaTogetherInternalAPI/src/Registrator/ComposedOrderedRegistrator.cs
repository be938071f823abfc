/*
 * Abstract base for registrators keyed by a path of exact keys, where each path holds a
 * priority-ranked list in a KeyItemTable2. Subclasses decide which comparators score the priority
 * values for a given path and what their maximum score is. Registration and every lookup pass both
 * to RegistratorUtil2.
 */
using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	public abstract class ComposedOrderedRegistrator
	{
		private KeyItemTable2 myRegistryTable;

		protected ComposedOrderedRegistrator()
		{
			myRegistryTable = new KeyItemTable2();
		}

		public virtual bool registerItem(object[] exactRegistryKeys, object[] priorityRegistryValues, object regItem)
		{
			bool registered = false;
			// A null or empty key path, or a null item, registers nothing and returns false;
			// otherwise the list is created on demand with ensure=true.
			if (exactRegistryKeys != null && exactRegistryKeys.Length > 0 && regItem != null)
			{
				ArrayList items = myRegistryTable.getItemList(true, exactRegistryKeys);
				registered = RegistratorUtil2.registerPriorityItem(items, priorityRegistryValues, regItem,
					getComparators(exactRegistryKeys), MaxComparatorValue);
			}

			return registered;
		}

		public object getRegistryItem(object[] exactRegistryKeys, object[] priorityRegistryValues)
		{
			return getRegistryObject(exactRegistryKeys, priorityRegistryValues, true);
		}

		public object getRegistryPair(object[] exactRegistryKeys, object[] priorityRegistryValues)
		{
			return getRegistryObject(exactRegistryKeys, priorityRegistryValues, false);
		}

		protected virtual object getRegistryObject(object[] exactRegistryKeys, object[] priorityRegistryValues,
			bool onlyItem)
		{
			object result = null;
			if (exactRegistryKeys != null && exactRegistryKeys.Length > 0)
			{
				// Unknown paths are not created here; they yield null, as do null or empty key
				// paths.
				ArrayList items = myRegistryTable.getItemList(false, exactRegistryKeys);
				if (items != null)
					result = RegistratorUtil2.getItemByPriority(items, priorityRegistryValues,
						getComparators(exactRegistryKeys), MaxComparatorValue, onlyItem);
			}

			return result;
		}

		/// <summary>
		/// Called on each registration and lookup with the same key path, so a subclass can choose
		/// comparators per path.
		/// </summary>
		protected abstract IValueComparator[] getComparators(object[] exactRegistryKeys);

		public ICollection getRegistryItems(object[] exactRegistryKeys, object[] priorityRegistryValues, bool highestPriority)
		{
			return getRegistryObjects(exactRegistryKeys, priorityRegistryValues, highestPriority, true);
		}

		/// 	<returns>the collection of IPair elements. IPair - item + metaInfo</returns>
		public ICollection getRegistryPairs(object[] exactRegistryKeys, object[] priorityRegistryValues, bool highestPriority)
		{
			return getRegistryObjects(exactRegistryKeys, priorityRegistryValues, highestPriority, false);
		}

		protected virtual ICollection getRegistryObjects(object[] exactRegistryKeys, object[] priorityRegistryValues,
			bool highestPriority, bool onlyItems)
		{
			ICollection result = null;
			if (exactRegistryKeys != null && exactRegistryKeys.Length > 0)
			{
				// Follows the same path rules as getRegistryObject, but takes a collection from
				// RegistratorUtil2 and returns null for missing paths.
				ArrayList items = myRegistryTable.getItemList(false, exactRegistryKeys);
				if (items != null)
					result = RegistratorUtil2.getItemsByPriority(items, priorityRegistryValues,
						getComparators(exactRegistryKeys), MaxComparatorValue, highestPriority, onlyItems);
			}

			return result;
		}

		/// <summary>
		/// Largest score the subclass's comparators can give, passed with every call into
		/// RegistratorUtil2.
		/// </summary>
		protected abstract int MaxComparatorValue { get; }
	}
}
