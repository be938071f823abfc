/*
 * Maps a signal-sending element to a top shape. The shape holds the stereotype and name labels in
 * its default container and is drawn with the shared SignalSendFigure.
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
	public class SignalSendingViewmap : MutableNodeViewmap
	{		
		public SignalSendingViewmap() : base()
		{
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{			
			return new SignalSendingShape(reference, parent);
		}
	}

	public class SignalSendingShape : NamedStereoTopShape
	{
		/// <summary>
		/// The container order is the stereotype first, then the name.
		/// </summary>
		public SignalSendingShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
		}
		
		protected override AbstractFigure createFigure()
		{
			// Only the figure differs from SignalReceiptShape.
			return new Common.Diagram.Figure.SignalSendFigure();
		}		
	}
}
