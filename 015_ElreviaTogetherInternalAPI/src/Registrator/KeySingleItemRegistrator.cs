#region Using directives

using System.Collections;

#endregion

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>KeySingleItemRegistrator</c> provides a
	/// 2 level registrator. This implementation dosn't allow to register same item sutaible to
	/// all or few keys!
	///
	/// @see Elrevia.Together.InternalAPI.Registrator.KeyMultiItemRegistrator
	/// @see Elrevia.Together.InternalAPI.Registrator.KeyItemTable
	/// </summary>
	public class KeySingleItemRegistrator
	{
		#region Fields

		private KeyItemTable myRegistryTable;

		#endregion

		#region Constructors

		public KeySingleItemRegistrator()
		{
			// Passing true selects the single-item table mode, in contrast to
			// KeyMultiItemRegistrator.
			myRegistryTable = new KeyItemTable(true);
		} //---------------------------------------------------------------------

		#endregion

		#region Operations

		public virtual bool registerItem(object[] registryKeys, object regItem)
		{
			if(registryKeys == null || registryKeys.Length == 0 || regItem == null)
			{
				return false;
			}
			Hashtable list = myRegistryTable.getItemTable(true, registryKeys);
			// The last key is the entry key inside the table, and assigning through the indexer
			// replaces any item already registered under it.
			list[registryKeys[ registryKeys.Length - 1 ]] = regItem;
			return true;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns a registered item corresponding to the last elemt in the array
		/// </summary>
		/// <param name="registryKeys"></param>
		/// <returns>the last registered item</returns>
		public virtual object getRegistryItem(object[] registryKeys)
		{
			if(registryKeys == null || registryKeys.Length == 0)
			{
				return null;
			}
			Hashtable itemList = myRegistryTable.getItemTable(false, registryKeys);
			// The lookup uses the same last key used at registration; false avoids creating tables
			// during a read.
			return (itemList != null) ? itemList[registryKeys[ registryKeys.Length - 1 ]] : null;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns a list with the only one registered item. 
		/// </summary>
		/// <param name="registryKeys"></param>
		/// <returns>the list with one evtentually registered item</returns>
		public virtual IList getRegistryItems(object[] registryKeys)
		{
			// Unlike the multi-item registrator, this never returns null; a miss gives an empty
			// list.
			ArrayList resultList = new ArrayList();
			object registeredItem = this.getRegistryItem(registryKeys);
			if(registeredItem != null)
			{
				resultList.Add(registeredItem);
			}
			return resultList;
		} //---------------------------------------------------------------------
		#endregion
	}
} //-------------------------------------------------------------------------
