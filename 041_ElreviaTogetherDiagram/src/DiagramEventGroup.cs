/*
 * Keeps at most one event item per diagram element, keyed by the element in a Hashtable, with the
 * item's category held as a bitmask of flags. add merges incoming flags into an existing item and
 * lets some flags clear others. Queries select the items whose category shares any bit with a
 * mask, and can order them so that ancestors come before descendants.
 */
namespace Elrevia.Together.Diagram
{
	using System;
	using System.Collections;

	public class DiagramEventGroup : IDiagramEventGroup
	{
		private Hashtable mElements = new Hashtable();
		
		internal DiagramEventGroup()
		{
		}

		// --------------------------------------------------------
		public IDiagramEventItem[] getEventItems()
		{
			IDiagramEventItem[] items = new IDiagramEventItem[mElements.Count];
			mElements.Values.CopyTo(items, 0);
			return items;
		}

		// --------------------------------------------------------
		public IDiagramEventItem[] getEventItems(int category, bool parentalSort)
		{
			ArrayList lst = new ArrayList();		
			foreach (IDiagramEventItem item in mElements.Values)
			{
				// An item matches when it shares at least one bit with the mask: a mask of 3
				// selects an item of category 2, and a mask of 0 selects nothing.
				if ((category & item.Category) > 0)
					lst.Add(item);
			}

			// Without parentalSort the items keep the Hashtable's order, which is unspecified.
			if (parentalSort)
				lst.Sort(new ParentalComparer());
			return (IDiagramEventItem[]) lst.ToArray(typeof(IDiagramEventItem));
		}

		// --------------------------------------------------------
		public int getElementEventCategory(IDElement diagel)
		{
			int category = 0;
			// Returns 0 for an element without an item, and DiagramEvent reads that 0 as absent.
			if (mElements.ContainsKey(diagel))
			{
				DiagramEventItem item = (DiagramEventItem)mElements[diagel];
				category = item.Category;				
			}
			return category;

		}
		// --------------------------------------------------------
		public bool isEmpty()
		{			
			return this.mElements.Count == 0;
		}
		public bool isEmpty(int category)
		{
			// The result is false when at least one item shares a bit with the mask.
			bool isEmpty = true;
			foreach (IDiagramEventItem item in mElements.Values)
			{
				if ((category & item.Category) > 0)
				{
					isEmpty = false;
					break;
				}
			}
			return isEmpty;
		}
		//*********************************************************
		// Internal
		//*********************************************************

		// --------------------------------------------------------
		internal void add(IDElement element, int category)
		{
			// Elements anchored to a link get the link anchor category
			if ( ((category & 16384) == 0) && (element.Anchor is IDLink))			
					category |= 262144;
			
			// The clearing rules below run only when merging into an existing item, and only for
			// bits in the incoming category. An item of 128|131072 that receives 64|65536 ends as
			// 64|65536. A new item keeps every bit it is given, including both bits of a pair.
			if (mElements.ContainsKey(element))
			{
				DiagramEventItem item = (DiagramEventItem)mElements[element];
				
				// Update node category
				item.Category |= category;				
			
				// Fully in selection area clears the partly in category
				if (isSet(category, 65536))				
				{
					item.Category &= (~131072);
				}

				// Attached clears the moved category
				if (isSet(category, 64))				
				{
					item.Category &= (~128);
				}
			}
			else
				mElements.Add(element, new DiagramEventItem(element, category));
		}
		// --------------------------------------------------------
		internal void remove(IDElement element)
		{
			mElements.Remove(element);
		}
		// --------------------------------------------------------
		private bool isSet(int category, int type)
		{
			return ((category & type) > 0);
		}

		//*********************************************************

		/// <summary>
		/// This class sorts the elements in an parental order.
		/// Every child will be shown after her parent
		/// </summary>
		private class ParentalComparer : IComparer
		{
			/// <summary>
			/// Returns -1 when the first item's element is among the ancestors of the second's, so
			/// parents sort ahead of their children. Unrelated items fall back to the difference of
			/// the items' hash codes.
			/// </summary>
			public int Compare(object o1, object o2)
			{
				IDiagramEventItem eventItem1 = o1 as IDiagramEventItem;
				IDiagramEventItem eventItem2 = o2 as IDiagramEventItem;

				if (isChildOf(eventItem1.DiagramElement, eventItem2.DiagramElement))
					return -1;

				if (isChildOf(eventItem2.DiagramElement, eventItem1.DiagramElement))
					return 1;
								
				return eventItem1.GetHashCode() - eventItem2.GetHashCode();
			}

			private bool isChildOf(IDElement element1, IDElement element2)
			{
				// Starts at element2's parent, so element2 is expected to have one, and stops at
				// the element whose Parent is null without comparing it.
				for (IDElement parent = element2.Parent; (parent.Parent != null); parent = parent.Parent)
					if (parent.Equals(element1))
						return true;						
				return false;
			}
		}
	}

}
