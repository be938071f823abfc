/*
 * Creates the shape for an inner node in this viewmap. Each element it builds for a model
 * reference is the same OperationShape type that OperationViewmap creates.
 */
using System.Windows.Forms.VisualStyles;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class OperatorViewmap : InnerNodeViewmap
	{
		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
		{
			// The reference and parent go straight into the new shape.
			return new OperationShape(reference, parent);
		}

	}
}
