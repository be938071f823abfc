/*
 * A shape decorator that reports, as No, Maybe or Yes, whether it applies to a given element.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramElementDecorator : IShapeDecorator {
        DecoratorApplicability isApplicable(IDiagramElement diagel);
    }
}
