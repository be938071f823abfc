/*
 * Callback reporting a shape event kind, the shape involved and an integer category.
 */
namespace Elrevia.Together.DrawingSurface
{
    public delegate void ShapeChangeHandler(ShapeEventType type, IShape shape, int category);
}
