/*
 * A container of diagram elements with a membership test, front and back reordering, its shape
 * container and its owner; NodeDragTool's manual ordering reads these.
 */
using System.Collections;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
    public interface ILayoutableDiagramElementContainer
    {
        ICollection getDiagramElements();
        bool contains(IDElement diagel);
        ILayoutableShapeContainer ShapeContainer { get; }
        void moveElementToFront(IDElement diagel);
        void moveElementToBack(IDElement diagel);
        IContainerShape Owner { get; }
    }
}
