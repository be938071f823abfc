/*
 * Collects the diagram elements touched by one event, each tagged with a category bit mask, and
 * splits them between two DiagramEventGroup instances by element type. Queries consult both groups
 * and return node items ahead of link items. Merge, exclude and copy move content between events
 * by re-adding or removing elements one at a time, so categories combine under the group's own
 * rules.
 */
using System;
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core
{
    /// <summary>	
    /// Implementation of the IDiagramEvent interface. 
    /// It contains two IDiagramEventGroup objects, one for links and one for nodes, that hold all the elements related to a given event.
    /// </summary>
    internal class DiagramEvent : IDiagramEvent, IDiagramEventGroup
    {
        /// <summary>
        /// The id of the diagram whose event is represented by this object.
        /// </summary>
        private int myDiagramId;

        /// <summary>
        /// Holds only elements that are IDiagramLink; addElement decides which group receives each
        /// element.
        /// </summary>
        private DiagramEventGroup myLinkGroup;

        /// <summary>
        /// Holds every element that is not an IDiagramLink.
        /// </summary>
        private DiagramEventGroup myNodeGroup;

        internal DiagramEvent(int diagramId)
        {
            myDiagramId = diagramId;
            myLinkGroup = new DiagramEventGroup();
            myNodeGroup = new DiagramEventGroup();
        }

        public int DiagramID
        {
            get { return myDiagramId; }
        }

        public IDiagramEventGroup LinkGroup
        {
            get { return myLinkGroup; }
        }

        public IDiagramEventGroup NodeGroup
        {
            get { return myNodeGroup; }
        }

        public int getElementEventCategory(IDiagramElement diagel)
        {
            // A result of 0 means the node group has no item for the element, so the link group is
            // asked next; any non-zero node result is returned as is.
            int result = NodeGroup.getElementEventCategory(diagel);
            if (result == 0)
            {
                return LinkGroup.getElementEventCategory(diagel);
            }
            else
            {
                return result;
            }
        }

        public ICollection getEventItemsCollection()
        {
            // Gathers every item regardless of category, with node items first and link items
            // after them.
            ArrayList result = new ArrayList();
            IDiagramEventItem[] nodeItems = myNodeGroup.getEventItems();
            if (nodeItems != null)
            {
                result.AddRange(nodeItems);
            }
            IDiagramEventItem[] linkItems = myLinkGroup.getEventItems();
            if (linkItems != null)
            {
                result.AddRange(linkItems);
            }
            return result;
        }

        public IDiagramEventItem[] getEventItems(int category, bool parentalSort)
        {
            ArrayList al = new ArrayList();

            // Each group keeps items that share at least one bit with the category mask and sorts
            // them by parentage on its own, so the result is a sorted node block followed by a
            // sorted link block.
            IDiagramEventItem[] nodeItems = myNodeGroup.getEventItems(category, parentalSort);
            if (nodeItems != null)
            {
                al.AddRange(nodeItems);
            }
            IDiagramEventItem[] linkItems = myLinkGroup.getEventItems(category, parentalSort);
            if (linkItems != null)
            {
                al.AddRange(linkItems);
            }

            IDiagramEventItem[] items = new IDiagramEventItem[al.Count];
            al.CopyTo(items, 0);
            return items;
        }

        public bool isEmpty()
        {
            return myLinkGroup.isEmpty() && myNodeGroup.isEmpty();
        }

        public bool isEmpty(int category)
        {
            // True only when no item in either group has any bit of the mask set.
            return myLinkGroup.isEmpty(category) && myNodeGroup.isEmpty(category);
        }

        internal void addElement(IDiagramElement diagel, int category)
        {
            if (diagel is IDiagramLink)
            {
                myLinkGroup.addEventItem(diagel, category);
            }
            else
            {
                myNodeGroup.addEventItem(diagel, category);
            }
        }

        internal void removeElement(IDiagramElement diagel)
        {
            if (diagel is IDiagramLink)
            {
                myLinkGroup.removeEventItem(diagel);
            }
            else
            {
                myNodeGroup.removeEventItem(diagel);
            }
        }

        internal void merge(DiagramEvent diagEvent, Predicate<IDiagramEventItem> include)
        {
            foreach (IDiagramEventItem eventItem in diagEvent.getEventItemsCollection())
            {
                if (include == null || include(eventItem))
                {
                    // Going through addElement means an element that is already present gets the
                    // new bits ORed into its category rather than appearing twice.
                    addElement(eventItem.DiagramElement, eventItem.Category);
                }
            }
        }

        internal void exclude(DiagramEvent diagEvent)
        {
            foreach (IDiagramEventItem eventItem in diagEvent.getEventItemsCollection())
            {
                // Drops the whole item for each element, whatever its category.
                removeElement(eventItem.DiagramElement);
            }
        }

        public IDiagramEvent copy(Predicate<IDiagramEventItem> include)
        {
            // Passing a null predicate copies every item; the elements themselves are shared with
            // the source event, not duplicated.
            DiagramEvent myCopy = new DiagramEvent(myDiagramId);
            myCopy.merge(this, include);
            return myCopy;
        }
    }
}
