namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Tools;
	using Elrevia.Together.OpenAPI3.Diagram;
	using Elrevia.Together.InternalAPI.Util;

	/// <summary>
	/// A special SelectAreaTool for the diagram. It ensures that links and
	/// diagram properties are not added to the selection even when they are in
	/// the selection area.
	/// </summary>
	public class BaseSelectAreaTool:SelectAreaTool {
		public BaseSelectAreaTool() : base() {
		}

		protected override void PerformActionOnArea(bool toggle) {
			calculateAbsoluteArea();
			IDiagramDrawing diag = DrawingView.CurrentDrawing as IDiagramDrawing;

			ArrayList inside = new ArrayList();
			foreach (IDiagramElement el in diag.RootDiagramNode.ElementContainer.getDiagramElements()) {
				// Only top-level elements of the root node are tested, and an element counts as
				// inside if it only intersects the area.
				if (insideSelectedArea(el.getVisibleRect(VisibleRequest.Normal))) {
					inside.Add(el);
				}
			}

			diag.DiagramSelection.clearSelection();
			// The selection is replaced, not extended, and the checkers drop links and property
			// references even when they fall inside the area.
			diag.DiagramSelection.addSelection(inside,SkipLink.Checker,SkipLinkAsModelElement.Checker,SkipReferencedPropertyElement.Checker);
		}

		private bool insideSelectedArea(Rectangle shapeBox) {
			return AbsoluteArea.IntersectsWith(shapeBox);
		}
	}
}
