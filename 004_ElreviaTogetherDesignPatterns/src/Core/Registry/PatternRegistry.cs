/*
 * Holds the design-pattern registry as a hashtable of items keyed by UPID and answers lookups over
 * it. Items are added through AddItem, while loading and synchronizing are handed to a
 * PatternRegistrySynchronizer that is given this registry. Queries scan the table: FindFile
 * matches file paths, HasHandlers and FindHandlers match items whose Parent is a given UPID, and
 * Items, getFilteredItems and CreateView wrap the table with an optional filter. HasItems first
 * asks the shortcut registry for a cached answer for the filter and stores its own answer there
 * afterwards.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Registry.View;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry
{
	internal class PatternRegistry : IPatternRegistry
	{
		/// <summary>
		/// Maps each item's UPID string to its item; AddItem overwrites any entry with the same
		/// UPID.
		/// </summary>
		private Hashtable	m_htItems	=new Hashtable();

		public 				PatternRegistry()
		{
		}

		public IPatternRegistryItems Items
		{
			get
			{
				// Builds a fresh unfiltered snapshot on every read, so items added later do not
				// appear in a collection taken earlier.
				return new PatternRegistryItems( this, m_htItems, null );
			}
		}

		public void			clear()
		{
			m_htItems.Clear();
		}

		public bool			HasItems( IPatternRegistryFilter objFilter )
		{
			// --- [R4.] Use shortcut 
			//
			int nShorctcutResult = PatternRegistryAccess.ShortcutRegistry.HasItemsResult( objFilter );
			// A cached answer of 1 means true and 0 means false; a negative value means the filter
			// has no cached answer yet.
			if( nShorctcutResult >= 0 )
				return( nShorctcutResult == 1 );

			// --- Calculate result
			//
			Hashtable htUpids = null;

			IDictionaryEnumerator objTableEnumerator = m_htItems.GetEnumerator();
			while( objTableEnumerator.MoveNext() )
			{
				IPatternRegistryItem objItem = objTableEnumerator.Value as IPatternRegistryItem;
				// An item counts only if it passes the filter and its UPID is also in the shortcut
				// registry's UPID table, which is fetched once, on the first item that passes.
				if( objFilter.CanPass( objItem ) )
				{
					// --- Check UPID in master projects only ( [R4.] optimization )
					//
					if( htUpids == null )
						htUpids =  PatternRegistryAccess.ShortcutRegistry.GetAllUpids();
					if( htUpids.ContainsKey( objItem.UPID ) )
					{
						// --- [R4.] Store result in shortcut 
						//

						PatternRegistryAccess.ShortcutRegistry.AddItemsResult( objFilter, 1 );

						return( true );
					}
				}
			}

			// --- [R4.] Store result in shortcut
			//
			PatternRegistryAccess.ShortcutRegistry.AddItemsResult( objFilter, 0 );

			return( false );
		}

		public IPatternRegistryItems		getFilteredItems( IPatternRegistryFilter objFilter )
		{
			return new PatternRegistryItems( this, m_htItems, objFilter );
		}

		public IPatternRegistryItem	FindItem( string sUPID )
		{
			return m_htItems[sUPID] as IPatternRegistryItem;
		}

		public IPatternRegistryItem	FindFile( string sFileName )
		{
			if( sFileName != null )
			{
				// Lowercasing both sides makes the match case-insensitive; items with the DISABLED
				// status bit are skipped, and the first match in hashtable order is returned.
				sFileName = sFileName.ToLower();

				IDictionaryEnumerator a_Enumerator = m_htItems.GetEnumerator();
				while( a_Enumerator.MoveNext() )
				{
					IPatternRegistryItem a_Item = a_Enumerator.Value as IPatternRegistryItem;
					if( ( a_Item.Status & (int)PatternStatus.DISABLED ) != (int)PatternStatus.DISABLED && sFileName.Equals( a_Item.Path.ToLower() ) )
					{
						return( a_Item );
					}
				}
			}

			return( null );
		}

		public bool	HasHandlers( string sUPID )
		{
			if( sUPID != null )
			{
				IDictionaryEnumerator a_Enumerator = m_htItems.GetEnumerator();
				while( a_Enumerator.MoveNext() )
				{
					IPatternRegistryItem a_Item = a_Enumerator.Value as IPatternRegistryItem;
					if( sUPID.Equals( a_Item.Parent ) )
					{
						return( true );
					}
				}
			}

			return( false );
		}

		public IPatternRegistryItem[] FindHandlers( string sUPID )
		{
			SortedList a_SortedList	=new SortedList();

			IDictionaryEnumerator a_Enumerator = m_htItems.GetEnumerator();
			for( ;a_Enumerator.MoveNext(); )
			{
				IPatternRegistryItem a_Item = a_Enumerator.Value as IPatternRegistryItem;

				if( sUPID.Equals( a_Item.Parent ) )
				{
					// Keying by Name plus UPID sorts handlers by name, with the UPID separating
					// equal names; for Name "Observer" and UPID "u7" the key is "Observeru7".
					a_SortedList.Add( a_Item.Name + a_Item.UPID, a_Item );
				}
			}

			IPatternRegistryItem[] arrItems =new IPatternRegistryItem[a_SortedList.Count];
			for( int i = 0; i < a_SortedList.Count; i++ )
			{
				arrItems[i] = a_SortedList.GetByIndex( i ) as IPatternRegistryItem;
			}

			return arrItems;
		}

		public bool				HasItem( string sUPID )
		{
			return m_htItems.ContainsKey( sUPID );
		}

		public void Synchronize( bool isFull )
		{
			PatternRegistrySynchronizer objSynchronizer = new PatternRegistrySynchronizer( this );
			// A full synchronization calls the synchronizer's clear before Process, as Load always
			// does before its own Load.
			if( isFull )
			{
				objSynchronizer.clear();
			}
			objSynchronizer.Process();
		}

		public void Load( )
		{
			PatternRegistrySynchronizer objSynchronizer = new PatternRegistrySynchronizer( this );
			objSynchronizer.clear();
			objSynchronizer.Load();
		}

		public IPRegistryView CreateView( IPatternRegistryFilter objFilter )
		{
			return new PRegistryView( this, objFilter );
		}

// ===============================================================
// internal business
//
		internal void AddItem(PatternRegistryItem objRegItem)
		{
			// Indexer assignment replaces an item with the same UPID instead of throwing, as
			// Hashtable.Add would.
			m_htItems[objRegItem.UPID] = objRegItem;
		}
	}
}
