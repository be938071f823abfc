/*
 * Exposes an element's containers and their elements, and finds the layoutable container that
 * holds a given element.
 */
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramElementContainerSet {
        ICollection getDiagramElements();
        ICollection getDiagramElementContainers();
        ILayoutableDiagramElementContainer getDiagramElementContainer(IDiagramElement diagel);
    }
}
