/*
 * Gives access to an element's contained elements and its containers, and finds the layoutable
 * container that holds a given child.
 */
using System.Collections;

namespace Elrevia.Together.Diagram
{
    public interface IDElementContainerSet
    {
        ICollection getDiagramElements();
        ICollection getDiagramElementContainers();
        ILayoutableDiagramElementContainer getDiagramElementContainer(IDElement diagel);
    }
}
