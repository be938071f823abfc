/*
 * Callback receiving a slider handle and its vertical movement, deltaY.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
    public delegate void SliderMoved(SliderHandle handle, int deltaY);
}
