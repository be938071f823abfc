/*
 * Callback receiving a top and a bottom node shape.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
    public delegate void ShapeBoxesChanged( INodeShape top, INodeShape bottom);
}
