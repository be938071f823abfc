/*
 * Parameterless callback, so a listener receives no details of the style change.
 */
namespace Elrevia.Together.DrawingSurface
{
    public delegate void StyleChangedHandler();
}
