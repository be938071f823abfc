using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core
{
    /// <summary>
    /// Implementation of the IDiagramEventGroup interface. It contains a list of IDiagramEventItem objects.
    /// </summary>
    public class DiagramEventGroup : IDiagramEventGroup
    {
        /// <summary>
        /// Category masks used by this group.
        /// </summary>
        private static class EventCategory
        {
            internal const int NONE = 0;
            internal const int MODIFY_FORMATTING = 64;
            internal const int MODIFY_PROPERTY = 128;
            internal const int SPECIAL = 16384;
            internal const int MODIFY_NESTED = 65536;
            internal const int ADD_NESTED = 131072;
            internal const int ADD_NODEREF_ON_LINK = 262144;
        }

        /// <summary>
        /// The list of objects referenced by this group. Each item implements the IDiagramEventItem.
        /// </summary>
        private LinkedHashtable myItems = new LinkedHashtable();

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal DiagramEventGroup()
        {
        }

        /// <summary>
        /// @see IDiagramEventGroup.getEventItems()
        /// </summary>
        public IDiagramEventItem[] getEventItems()
        {
            IDiagramEventItem[] items = new IDiagramEventItem[myItems.Count];
            myItems.Values.CopyTo(items, 0);
            return items;
        }

        /// <summary>
        /// @see IDiagramEventGroup.getEventItems(int, bool)
        /// </summary>
        public IDiagramEventItem[] getEventItems(int category, bool parentalSort)
        {
            ArrayList eventItemsList = new ArrayList();
            // Selected when the item shares at least one bit with the requested mask; a mask of 0
            // selects nothing.
            foreach (IDiagramEventItem eventItem in myItems.Values)
            {
                if ((category & eventItem.Category) > 0)
                {
                    eventItemsList.Add(eventItem);
                }
            }

            if (parentalSort)
            {
                // The comparer only orders pairs on one ancestor line; unrelated items fall back
                // to hash codes, so their relative order is arbitrary.
                eventItemsList.Sort(new ParentalComparer());
            }

            return (IDiagramEventItem[])eventItemsList.ToArray(typeof(IDiagramEventItem));
        }

        /// <summary>
        /// @see IDiagramEventGroup.getElementEventCategory(IDiagramElement)
        /// </summary>
        public int getElementEventCategory(IDiagramElement diagel)
        {
            if (!myItems.ContainsKey(diagel))
            {
                return EventCategory.NONE;
            }

            // The cast assumes every value was created by addEventItem as a DiagramEventItem.
            DiagramEventItem diagordei = myItems[diagel] as DiagramEventItem;
            return diagordei.Category;
        }

        /// <summary>
        /// @see IDiagramEventGroup.isEmpty()
        /// </summary>
        public bool isEmpty()
        {
            return myItems.Count == 0;
        }

        /// <summary>
        /// @see IDiagramEventGroup.isEmpty(int)
        /// </summary>
        public bool isEmpty(int category)
        {
            bool result = true;
            // Stops at the first item sharing a bit with the mask; with a mask of 0 the group
            // always counts as empty.
            foreach (IDiagramEventItem eventItem in myItems.Values)
            {
                if ((category & eventItem.Category) > 0)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        internal void addEventItem(IDiagramElement diagel, int category)
        {
            // A child of a link is tagged as a node reference on that link unless the caller
            // marked the change SPECIAL.
            if (!checkCategory(category, EventCategory.SPECIAL) && diagel.ParentReferenceElement is IDiagramLink)
            {
                category |= EventCategory.ADD_NODEREF_ON_LINK;
            }

            if (myItems.ContainsKey(diagel))
            {
                DiagramEventItem diagordei = myItems[diagel] as DiagramEventItem;
                // Kinds accumulate across repeated adds; the two clean-ups below then drop the
                // weaker kind.
                diagordei.Category |= category;

                if (checkCategory(category, EventCategory.MODIFY_NESTED))
                {
                    // A later nested modification supersedes an earlier nested addition for the
                    // same element.
                    diagordei.Category &= ~EventCategory.ADD_NESTED;
                }
                if (checkCategory(category, EventCategory.MODIFY_FORMATTING))
                {
                    // A formatting change clears the property-change bit, even one set by the same
                    // call.
                    diagordei.Category &= ~EventCategory.MODIFY_PROPERTY;
                }
            }
            else
            {
                // Keys are the elements themselves, so a duplicate element cannot produce two
                // items.
                myItems.Add(diagel, new DiagramEventItem(diagel, category));
            }
        }

        internal void removeEventItem(IDiagramElement diagel)
        {
            myItems.Remove(diagel);
        }

        /// <summary>
        /// Verifies if a category is included in a given mask.
        /// </summary>
        /// <param name="category">The category whose presence must be checked.</param>
        /// <param name="categories">The mask against which the presence is checked.</param>
        private bool checkCategory(int category, int categories)
        {
            // Returns true when any bit is shared; with multi-bit masks this is not a
            // full-containment test.
            return (category & categories) > 0;
        }

        /// <summary>
        /// Used to create a sorted list of elements in the event group.
        /// The elements are order by their parental relation.
        /// </summary>
        private class ParentalComparer : IComparer
        {
            /// <summary>
            /// @see IComparer
            /// </summary>
            public int Compare(object o1, object o2)
            {
                IDiagramEventItem item1 = o1 as IDiagramEventItem;
                IDiagramEventItem item2 = o2 as IDiagramEventItem;

                // Ancestors sort first, so parents come before their children.
                if (isParent(item1.DiagramElement, item2.DiagramElement))
                {
                    return -1;
                }
                if (isParent(item2.DiagramElement, item1.DiagramElement))
                {
                    return 1;
                }
                // Subtracting hash codes can overflow and flip the sign for widely separated
                // values.
                return item1.GetHashCode() - item2.GetHashCode();
            }

            /// <summary>
            /// Verifies whether an element is a parent element for another. This function work on all the hierarchies
            /// an element can be part of, meaning parent, parent reference node and parent reference link.
            /// </summary>
            /// <param name="supposedParent">The supposed parent.</param>
            /// <param name="supposedChild">The supposed child.</param>
            private static bool isParent(IDiagramElement supposedParent, IDiagramElement supposedChild)
            {
                // Expects the child to have a non-null Parent; the loop does not test the topmost
                // element that has no parent itself.
                IDiagramElement parent = supposedChild.Parent;
                while (parent.Parent != null)
                {
                    if (parent.Equals(supposedParent))
                    {
                        return true;
                    }
                    parent = parent.Parent;
                }
                // Also treats the parent reference element as a parent, covering node and link
                // references.
                if (supposedParent.Equals(supposedChild.ParentReferenceElement))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
