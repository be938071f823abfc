/*
 * Provides an invisible placeholder node for an interaction. It has zero preferred and minimum
 * size and no insets. It cannot be moved, resized or selected, does not persist its bounds, and
 * paints nothing. InteractionViewmap creates it instead of InteractionShape on sequence and
 * communication diagrams.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class DummyInteractionShape : TopShape {
		public DummyInteractionShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			PreferredSize = System.Drawing.Size.Empty;
			DefaultContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0);
 			MinimumSize = System.Drawing.Size.Empty;
			Movable = false;
			Resizable = false;
		}

		public override bool Selectable {
			get { return false; }
		}
		public override bool IsBoundsPersistent {
			get { return false; }
		}
		public override void putPaint(Elrevia.Together.DrawingSurface.ILayerSet ls, 
						      Elrevia.Together.DrawingSurface.IDrawingGraphics g, int parentLayer) {
			// nothing to paint.
		}
	}
}
