/*
 * Declares the handler type for IDiagramElement's ViewChanged and SelectionChanged events; it
 * receives a diagram element.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
	public delegate void ElementChanged(IDiagramElement diagel);
}
