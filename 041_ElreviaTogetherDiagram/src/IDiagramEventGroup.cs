namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// a unit of the event indicator combining all possible events from a diagram element
    /// </summary>
    public interface IDiagramEventGroup
    {
        /// <summary>
        /// returns the collection of element ids of given event category.
        /// </summary>
        /// <param name="category">   one of the <see cref="EventCategory" /> values </param> 
        IDiagramEventItem[] getEventItems(int category, bool parentalSort);

        //gets the event category for the given element. Only element with 
        //the highest charge value is returned (all lower element events are combined 
        //into the highest value)
        int getElementEventCategory(IDElement diagel);
        /// <summary>
        /// Checks for no items at all, or for none in one category.
        /// </summary>
        bool isEmpty();
        bool isEmpty(int category);
    }
}
