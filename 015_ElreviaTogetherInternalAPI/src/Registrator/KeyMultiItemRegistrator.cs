#region Using directives

using System.Collections;

#endregion

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>KeyMultiItemRegistrator</c> provide two-level registrator.
	/// </summary>
	///
	/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.KeySingleItemRegistrator"/>
	public class KeyMultiItemRegistrator
	{
		#region Fields

		private KeyItemTable myRegistryTable;

		#endregion

		#region Constructors

		public KeyMultiItemRegistrator()
		{
			// Passing false selects the multi-item table mode, so one key path can collect several
			// items.
			myRegistryTable = new KeyItemTable(false);
		} //---------------------------------------------------------------------

		#endregion

		#region Operations

		public virtual bool registerItem(object[] registryKeys, object regItem)
		{
			if(registryKeys == null || registryKeys.Length == 0 || regItem == null)
			{
				return false;
			}
			// The true argument asks for the table to be created when missing. Items are stored as
			// keys, so registering the same item twice for the same keys makes Hashtable.Add
			// throw.
			Hashtable list = myRegistryTable.getItemTable(true, registryKeys);
			list.Add(regItem, null);
			return true;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns all registered items sutaible to the given registry keys.
		/// Method dosn't throw any exception.
		/// </summary>
		///
		/// <param name="registryKeys"> <c>Object</c> instances </param>
		///
		/// @returns collection with all registered items
		/// @see KeyItemTable#getItemTable
		public virtual IList getRegistryItems(object[] registryKeys)
		{
			if(registryKeys == null || registryKeys.Length == 0)
			{
				return null;
			}
			ArrayList list = null;
			Hashtable itemList = myRegistryTable.getItemTable(false, registryKeys);
			if(itemList != null)
			{
				// The items come from Hashtable keys, so their order is not the registration
				// order.
				list = new ArrayList(itemList.Keys);
			}
			return list;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns the first registered item sutaible to the given registry keys.
		/// Method dosn't throw any exception.
		/// </summary>
		///
		/// <param name="registryKeys"> <c>Object</c> instances </param>
		///
		/// @returns first registered item or null if any item is founded
		/// @see KeyItemTable#getItemTable
		public virtual object getRegistryItem(object[] registryKeys)
		{
			object item = null;
			IList collectedItems = getRegistryItems(registryKeys);
			if(collectedItems != null && collectedItems.Count > 0)
			{
				// With more than one item, which one comes first is not defined, since it follows
				// hash-table order.
				item = collectedItems[ 0 ];
			}
			return item;
		} //---------------------------------------------------------------------

		#endregion
	}
} //-------------------------------------------------------------------------
