/*
 * Creates the shape for an inner node in this viewmap. Each diagram element made for a model
 * reference is an OperationShape attached to the given parent.
 */
using System.Windows.Forms.VisualStyles;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class OperationViewmap : InnerNodeViewmap
	{
		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
		{
			// The reference and parent are passed straight through to the shape.
			return new OperationShape(reference, parent);
		}
	}
}
