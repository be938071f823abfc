/*
 * Callback receiving a slider handle on creation.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
    public delegate void SliderCreated(SliderHandle handle);
}
