/*
 * Callback that paints onto the drawing graphics object it is given.
 */
namespace Elrevia.Together.DrawingSurface
{
    public delegate void Paint(IDrawingGraphics g);
}
