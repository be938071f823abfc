/*
 * Tracks, for one diagram, the elements an event touched and a category bitmask for each. Elements
 * are split between a link group and a node group, depending on whether they are IDLink. Queries
 * ask the node group first and then the link group, and merged results always list node items
 * before link items. Events combine with add, subtract with remove, and filter into a new event
 * with copy.
 */
namespace Elrevia.Together.Diagram
{
	using System;
	using System.Collections;

	class DiagramEvent : IDiagramEvent, IDiagramEventGroup // implements IDiagramEventGroup
	{
		private int mDiagramId;
		private DiagramEventGroup mLinks;
		private DiagramEventGroup mNodes;

		//*********************************************************
		// Constructors

		internal DiagramEvent(int diagramId)
		{
			mDiagramId = diagramId;
			mLinks = new DiagramEventGroup();
			mNodes = new DiagramEventGroup();
		}
		//*********************************************************
		// Properties

		// --------------------------------------------------------
		public int DiagramID
		{
			get
			{
				return mDiagramId;
			}
		}

		// --------------------------------------------------------
		public IDiagramEventGroup LinkGroup
		{
			get
			{
				return mLinks;
			}
		}

		// --------------------------------------------------------
		public IDiagramEventGroup NodeGroup
		{
			get
			{
				return mNodes;
			}
		}

		//*********************************************************
		// Methods

		// --------------------------------------------------------
		public int getElementEventCategory(IDElement diagel)
		{
			// A category of 0 means the node group has no entry, and only then is the link group
			// asked. Since add routes each element by its type, an element added here sits in only
			// one group.
			int cat = this.NodeGroup.getElementEventCategory(diagel);
			if (cat == 0)
				cat = this.LinkGroup.getElementEventCategory(diagel);
			return cat;
		}

		// --------------------------------------------------------
		public ICollection getEventItemsCollection()
		{
			ArrayList lst = new ArrayList();
			IDiagramEventItem[] nodeItems = this.mNodes.getEventItems();
			if (nodeItems != null)
				lst.AddRange(nodeItems);
			IDiagramEventItem[] linkItems = this.mLinks.getEventItems();
			if (linkItems != null)
				lst.AddRange(linkItems);
			return lst;
		}

		// --------------------------------------------------------	
		public IDiagramEventItem[] getEventItems(int category, bool parentalSort)
		{
			ArrayList lst = new ArrayList();
			// Each group filters and sorts its own items before the two arrays are joined, so
			// parental order holds within the nodes and within the links but not across them.
			IDiagramEventItem[] nodeItems = this.NodeGroup.getEventItems(category, parentalSort);
			if (nodeItems != null)
				lst.AddRange(nodeItems);
			IDiagramEventItem[] linkItems = this.LinkGroup.getEventItems(category, parentalSort);
			if (linkItems != null)
				lst.AddRange(linkItems);

			IDiagramEventItem[] items = new IDiagramEventItem[lst.Count];
			lst.CopyTo(items, 0);
			return items;
		}
		// --------------------------------------------------------
		public bool isEmpty()
		{			
			return this.mLinks.isEmpty() && this.mNodes.isEmpty();
		}

		// --------------------------------------------------------
		public bool isEmpty(int category)
		{			
			// True only when neither group has an item sharing a bit with the mask, so a mask of 0
			// always gives true.
			return this.mLinks.isEmpty(category) && this.mNodes.isEmpty(category);
		}

		// --------------------------------------------------------	
		internal void add(IDElement diagel, int category)
		{
			if (diagel is IDLink)
				mLinks.add(diagel, category);
			else
				mNodes.add(diagel, category);
		}
		// --------------------------------------------------------
		internal void remove(IDElement diagel)
		{
			if (diagel is IDLink)
				mLinks.remove(diagel);
			else
				mNodes.remove(diagel);
		}

		// --------------------------------------------------------
		internal void add(DiagramEvent source, System.Predicate<IDiagramEventItem> include)
		{
			// A null predicate copies every item. Items merge through add, so an element already
			// present gets the new bits ORed in, with the group's clearing rules applied.
			foreach (IDiagramEventItem item in source.getEventItemsCollection())
			{
				if (include == null || include(item))
					add(item.DiagramElement, item.Category);
			}
		}
		// --------------------------------------------------------
		internal void remove(DiagramEvent source)
		{
			// Each of the source's elements is dropped outright, whatever its category, and
			// elements absent here are ignored.
			foreach (IDiagramEventItem item in source.getEventItemsCollection())
			{
				this.remove(item.DiagramElement);
			}
		}
		// --------------------------------------------------------
		public IDiagramEvent copy(System.Predicate<IDiagramEventItem> include)
		{
			// The copy keeps the diagram id but gets new groups and new items, so its categories
			// change independently, while the IDElement objects are shared.
			DiagramEvent copyEvent = new DiagramEvent(this.mDiagramId);
			copyEvent.add(this, include);
			return copyEvent;
		}
	}	
}
