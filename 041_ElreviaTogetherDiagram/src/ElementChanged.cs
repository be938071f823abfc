/*
 * Callback type taking the changed element; IDElement's ViewChanged and SelectionChanged events
 * use it.
 */
namespace Elrevia.Together.Diagram
{
    public delegate void ElementChanged(IDElement diagel);
}
