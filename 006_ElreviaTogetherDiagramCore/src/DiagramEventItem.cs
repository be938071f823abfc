using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core
{
    /// <summary>
    /// Implementation of the IDiagramEventItem interface. It contains information about a IDiagramElement and
    /// what is the category of events, to which the element belongs to.
    /// </summary>
    internal class DiagramEventItem : IDiagramEventItem
    {
        /// <summary>
        /// The mask that calculates the category of event.
        /// </summary>
        private int myCategory;

        /// <summary>
        /// The element referenced by this item.
        /// </summary>
        private IDiagramElement myElement;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="diagel">The referenced element.</param>
        /// <param name="category">The category mask.</param>
        internal DiagramEventItem(IDiagramElement diagel, int category)
        {
            // The element is kept by reference; the mask is the only state the item owns.
            myElement = diagel;
            myCategory = category;
        }

        /// <summary>
        /// @see IDiagramEventItem.getElementId()
        /// </summary>
        public int ElementId
        {
            // Read from the element on every call, so it reflects the element's current Id.
            get { return myElement.Id; }
        }

        /// <summary>
        /// @see IDiagramEventItem.getDiagramElement()
        /// </summary>
        public IDiagramElement DiagramElement
        {
            get { return myElement; }
        }

        /// <summary>
        /// Settable so a group can merge and clear bits on an existing item in place.
        /// </summary>
        public int Category
        {
            get { return myCategory; }
            set { myCategory = value; }
        }
    }
}
