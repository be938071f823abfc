/*
 * Declares a delegate type that computes a node shape's size from a given size.
 */
namespace Elrevia.Together.DiagramInteraction.Shapes
{
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using AwtDimension = System.Drawing.Size;

	internal delegate AwtDimension GetSize(NodeShape shape, AwtDimension size);
}
