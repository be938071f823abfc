/*
 * Maps a signal-receipt element to a top shape. The shape stacks the stereotype and name labels in
 * its default container and is drawn with the shared SignalReceiptFigure.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes
{
	public class SignalReceiptViewmap : MutableNodeViewmap
	{		
		public SignalReceiptViewmap() : base()
		{
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{			
			// Called by the base viewmap when a top-level shape is needed for a reference.
			return new SignalReceiptShape(reference, parent);
		}

	}

	public class SignalReceiptShape : NamedStereoTopShape
	{
		public SignalReceiptShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			// The stereotype is added before the name label, so it comes first in the container
			// order.
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
		}
		
		protected override AbstractFigure createFigure()
		{
			return new Common.Diagram.Figure.SignalReceiptFigure();
		}		
	}
}
