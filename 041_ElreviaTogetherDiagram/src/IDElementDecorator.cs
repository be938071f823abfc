/*
 * Shape decorator that reports for each diagram element whether it applies: No, Maybe or Yes.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
    public interface IDElementDecorator : IShapeDecorator
    {
        DecoratorApplicability isApplicable(IDElement diagel);
    }
}
