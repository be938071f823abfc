/*
 * Queries a set of event items by integer category or by element, and reports whether the set is
 * empty.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
	public interface IDiagramEventGroup
    {
	    // methods
	    IDiagramEventItem[] getEventItems(int category, bool parentalSort);
	    int getElementEventCategory(IDiagramElement diagel);
	    bool isEmpty();
        bool isEmpty(int category);
	}
}
