/*
 * Layout-facing container of diagram elements that lists its elements, tests membership, moves an
 * element to the front or back, and exposes its shape container and owning container shape.
 */
using System.Collections;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface ILayoutableDiagramElementContainer
    {
        ICollection getDiagramElements();

        bool contains(IDiagramElement diagel);

        ILayoutableShapeContainer ShapeContainer { get; }

        void moveElementToFront(IDiagramElement diagel);

        void moveElementToBack(IDiagramElement diagel);

        IContainerShape Owner { get; }
    }
}
