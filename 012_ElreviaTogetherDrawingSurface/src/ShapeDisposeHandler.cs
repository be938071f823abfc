/*
 * Callback receiving the single shape that a disposal notification concerns.
 */
namespace Elrevia.Together.DrawingSurface
{
    public delegate void ShapeDisposeHandler(IShape shape);
}
