/*
 * Registers items under a single exact key, where each key holds a list ranked by priority values
 * that one fixed comparator array scores. Registration and lookup build a one-key path into a
 * KeyItemTable2. They pass the list, the comparators and the cached maximum to RegistratorUtil2,
 * and setComparators keeps that maximum in step with the array. The onlyItem flag decides whether
 * a lookup returns the bare item or the pair with its metadata.
 */
using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	public class ComposedOneKeyRegistrator
	{
		private IValueComparator[] myComparators;
		private int myMaxValue;
		private KeyItemTable2 myRegistryTable;

		public ComposedOneKeyRegistrator(IValueComparator[] comparators) : base()
		{
			myRegistryTable = new KeyItemTable2();

			setComparators(comparators);
		}

		public virtual bool registerItem(object exactKey, object[] priorityRegistryValues, object regItem)
		{
			// A null key or item is refused with false; otherwise the list for the key is created
			// if needed, and true is returned without checking the helper's result.
			if (exactKey == null || regItem == null)
				return false;

			ArrayList items = myRegistryTable.getItemList(true,
				new object[] {exactKey});
			RegistratorUtil2.registerPriorityItem(items, priorityRegistryValues, regItem, myComparators, MaxComparatorValue);
			return true;
		}

		public object getRegistryItem(object exactKey, object[] priorityRegistryValues)
		{
			return getRegistryObject(exactKey, priorityRegistryValues, true);
		}

		public object getRegistryPair(object exactKey, object[] priorityRegistryValues)
		{
			return getRegistryObject(exactKey, priorityRegistryValues, false);
		}

		protected virtual object getRegistryObject(object exactKey, object[] priorityRegistryValues, bool onlyItem)
		{
			if (exactKey == null || priorityRegistryValues == null)
				return null;

			object result = null;
			// Lookup passes ensure=false, so an unknown key creates nothing and yields null.
			ArrayList items = myRegistryTable.getItemList(false,
				new object[] {exactKey});
			if (items != null)
				result = RegistratorUtil2.getItemByPriority(items, priorityRegistryValues, myComparators, MaxComparatorValue, onlyItem);

			return result;
		}

		public ICollection getRegistryItems(object exactKey, object[] priorityRegistryValues, bool highestPriority)
		{
			return getRegistryObjects(exactKey, priorityRegistryValues, highestPriority, true);
		}

		/// 	<returns>the collection of IPair elements. IPair - item + metaInfo</returns>
		public ICollection getRegistryPairs(object exactKey, object[] priorityRegistryValues, bool highestPriority)
		{
			return getRegistryObjects(exactKey, priorityRegistryValues, highestPriority, false);
		}

		protected virtual ICollection getRegistryObjects(object exactKey, object[] priorityRegistryValues,
			bool highestPriority, bool itemOnly)
		{
			if (priorityRegistryValues == null)
				return null;

			ICollection result = null;
			// A null key means every key: the results for each top-level key in the table are
			// concatenated, and keys with no result are skipped.
			if (exactKey == null)
			{
				ArrayList collector = new ArrayList();
				IEnumerator cursor = myRegistryTable.Keys.GetEnumerator();
				while (cursor.MoveNext())
				{
					object currKey = cursor.Current;
					ICollection currResult = doGetRegistryItems(currKey, priorityRegistryValues,
						highestPriority, itemOnly);
					if (currResult != null)
						collector.AddRange(currResult);
				}
				result = collector;
			}
			else
			{
				result = doGetRegistryItems(exactKey, priorityRegistryValues, highestPriority, itemOnly);
			}

			return result;
		}

		private ICollection doGetRegistryItems(object exactKey, object[] priorityRegistryValues, bool highestPriority, bool onlyItem)
		{
			ICollection result = null;
			ArrayList items = myRegistryTable.getItemList(false,
				new object[] {exactKey});
			if (items != null)
				result = RegistratorUtil2.getItemsByPriority(items, priorityRegistryValues, myComparators,
					MaxComparatorValue, highestPriority, onlyItem);

			return result;
		}

		/// <summary>
		/// Shortcut that passes highestPriority as true.
		/// </summary>
		public virtual ICollection getRegistryItems(object exactKey, object[] priorityRegistryValues)
		{
			return getRegistryItems(exactKey, priorityRegistryValues, true);
		}

		protected void setComparators(IValueComparator[] comparators)
		{
			this.myComparators = comparators;
			// The maximum is recomputed together with the array, so it always matches the
			// comparators in use.
			myMaxValue = RegistratorUtil2.getMaximumValue(this.myComparators);
		}

		protected int MaxComparatorValue
		{
			get { return myMaxValue; }
		}
	}
}
