using System;
using System.Collections;

namespace Elrevia.Together.Model3.Uniquename.Registry
{
	/// <summary>
	/// This "three-entry hash" is used to ensure coherence between three maps :
	/// - an int id to IUINRegistryItem map, 
	/// - a uin to IUINRegistryItem map,
	/// - a IUINRegistryItem to int id map.
	/// </summary>
	public class TriHash
	{
		#region Entry

		private class Entry
		{
			private int m_Id;
			private string m_Uin;
			private IUINRegistryItem m_RegistryItem;

			public Entry( int id, string uin, IUINRegistryItem registryItem )
			{
				m_Id = id;
				m_Uin = uin;
				m_RegistryItem = registryItem;
			}

			public int  Id
			{
				get{ return m_Id; }
				set{ m_Id = value; }
			}

			public string Uin
			{
				get{ return m_Uin; }
				set{ m_Uin = value; }
			}
			
			public IUINRegistryItem RegistryItem
			{
				get{ return m_RegistryItem; }
			}
		}

		#endregion Entry

		#region Fields

		private Hashtable myId = new System.Collections.Hashtable();
		private Hashtable myUin = new System.Collections.Hashtable();
		private Hashtable myRi = new System.Collections.Hashtable();

		#endregion Fields

		#region Methods
		/// <summary>
		/// Binds the id, uin, registryItem correspondence. Removes stale entries, if any.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="uin"></param>
		/// <param name="registryItem"></param>
		public void bind( int id, string uin, IUINRegistryItem registryItem, out int staleId )
		{
			// -1 means no stale id; an entry displaced from another id reports that id.
			staleId = -1;

			// Lookup order is uin, then id, then registry item; the first match found is the entry
			// that gets replaced.
			Entry entry = myUin[ uin ] as Entry;
			bool createNewEntry = true;

			if( entry != null )
			{
				//id and uin combinations were already bounded
				if( ( entry.Id == id )&& ( ((object)entry.RegistryItem).Equals(registryItem) ) )
				{
					createNewEntry = false;
				}
			}
			else
			{
				//for the same id will be unique
				entry = myId[ id ] as Entry;
				
				//unit is equal to One instance
				if( entry == null )
				{
					entry = myRi[ registryItem ] as Entry;
				}
			}

			if( createNewEntry )
			{
				if( entry != null )
				{
					// The old entry is removed from all three maps before the new one is added, so
					// no map keeps a stale key.
					RemoveEntry( entry );
					if( id != entry.Id )
					{
						staleId = entry.Id;
					}
				}

				RemoveEntry( myId[ id ] as Entry );

				Entry newEntry = new Entry( id, uin, registryItem );
				myId[ id ] = newEntry;
				myUin[ uin ] = newEntry;
				myRi[ registryItem ] = newEntry;
			}

		}

		/// <summary>
		/// Returns element's uin correspondent to the id. If no relatives found returns null.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public string getUin( int id )
		{
			Entry entry = (Entry)myId[ id ];
			if( entry != null )
			{
				return entry.Uin;
			}
			else
				return null;
		}

		/// <summary>
		/// Returns element correspondent to given id. If no relatives found returns null.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public IUINRegistryItem getRegistryItem( int id )
		{
			Entry entry = (Entry)myId[ id ];
			if( entry != null )
			{
				return entry.RegistryItem;
			}
			else
				return null;
		}

		/// <summary>
		/// Returns element corresponded to the uin. Null if no relatives found.
		/// </summary>
		/// <param name="uin"></param>
		/// <returns></returns>
		public IUINRegistryItem getRegistryItem( string uin )
		{
			if( uin == null ) return null;
			Entry entry = (Entry)myUin[ uin ];
			if( entry != null )
			{
				return entry.RegistryItem;
			}
			else
				return null;
		}

		/// <summary>
		/// Removes all references from the registry.
		/// </summary>
		public void removeAll()
		{
			myId.Clear();
			myUin.Clear();
			myRi.Clear();
		}

		private void RemoveEntry( Entry entry )
		{
			if( entry == null ) return;

			// Removes every key of the entry, keeping the three maps consistent.
			myId.Remove( entry.Id );
			myUin.Remove( entry.Uin );
			myRi.Remove( entry.RegistryItem );
		}

		public void remove( int id )
		{
			RemoveEntry( (Entry)myId[ id ] );
		}

		public void remove( string uin )
		{
			RemoveEntry( (Entry)myUin[ uin ] );
		}

		public void remove( IUINRegistryItem registryItem )
		{
			RemoveEntry( (Entry)myRi[ registryItem ] );
		}

		#endregion Methods
	}
}
