/*
 * Provides a read-only snapshot of registry items, sorted and optionally narrowed by a filter. The
 * constructor copies every item that passes the filter, or every item when the filter is null,
 * into a SortedList keyed by Name plus UPID. Indexing and enumeration therefore follow that sorted
 * order. Add, Clear and Remove throw NotSupportedException.
 */
#region usings

using System.Collections;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;

#endregion


namespace Elrevia.Together.DesignPatterns.Core.Registry
{
	internal class PatternRegistryItems : IPatternRegistryItems
	{
		private IPatternRegistryFilter	m_objFilter;
		private readonly IPatternRegistry _registry;
		private SortedList m_arrItems =new SortedList();

		public PatternRegistryItems( IPatternRegistry registry, Hashtable htSource, IPatternRegistryFilter objFilter )
		{
			_registry = registry;
			m_objFilter = objFilter;
			IDictionaryEnumerator objTableEnumerator = htSource.GetEnumerator();
			while( objTableEnumerator.MoveNext() )
			{
				IPatternRegistryItem objItem = objTableEnumerator.Value as IPatternRegistryItem;
				if( objFilter != null )
				{
					if( objFilter.CanPass( objItem ) )
					{
						// SortedList.Add throws ArgumentException if two items share the same Name
						// plus UPID key.
						m_arrItems.Add( objItem.Name + objItem.UPID, objItem );
					}
				}
				else
				{
					m_arrItems.Add( objItem.Name + objItem.UPID, objItem );
				}
			}
		}

		// This part of the class is ICollection related
		public IPatternRegistryItem this[int nIndex]
		{
			get
			{
				// The index is a position in the sorted order, from 0 to Count minus 1.
				return m_arrItems.GetByIndex( nIndex ) as IPatternRegistryItem;
			}
		}

		public IPatternRegistryFilter Filter
		{
			get
			{
				return m_objFilter;
			}
		}

		public IPatternRegistry Registry
		{
			get
			{
				return _registry;
			}
		}

#region ICollection Members

		public void Add(IPatternRegistryItem item)
		{
			throw new System.NotSupportedException();
		}

		public void Clear()
		{
			throw new System.NotSupportedException();
		}

		public bool Contains(IPatternRegistryItem item)
		{
			// Scans the stored values one by one, so the cost grows with Count.
			return m_arrItems.ContainsValue( item );
		}

		public void CopyTo(IPatternRegistryItem[] array, int arrayIndex)
		{
			m_arrItems.Values.CopyTo( array, arrayIndex );
		}

		public int Count
		{
			get
			{
				return m_arrItems.Count;
			}
		}

		public bool Remove(IPatternRegistryItem item)
		{
			throw new System.NotSupportedException();
		}

		public bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		System.Collections.Generic.IEnumerator<IPatternRegistryItem> System.Collections.Generic.IEnumerable<IPatternRegistryItem>.GetEnumerator()
		{
			// Wraps the untyped value enumerator so generic callers receive IPatternRegistryItem
			// values in the same sorted order.
			return new TypedEnumerator<IPatternRegistryItem>( m_arrItems.Values.GetEnumerator() );
		}

		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arrItems.Values.GetEnumerator();
		}

		#endregion
	}
}
