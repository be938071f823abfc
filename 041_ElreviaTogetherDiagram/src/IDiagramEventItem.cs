/*
 * One entry of a diagram event, holding the element's id, the element itself and its integer
 * category.
 */
namespace Elrevia.Together.Diagram
{
    public interface IDiagramEventItem
    {
        int ElementId
        {
            get;
        }

        IDElement DiagramElement
        {
            get;
        }

        int Category
        {
            get;
        } // one of the EventCategory constants
    }
}
