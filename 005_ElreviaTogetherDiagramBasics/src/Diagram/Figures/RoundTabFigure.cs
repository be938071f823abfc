/*
 * Draws a tab-shaped figure with rounded corners: it reuses TabFigure's split of the bounds into a
 * tab strip and a body, traces the outline as arcs of an ellipse 2*xRound wide and 2*yRound high,
 * and clones itself with the same radii.
 */
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.Diagram.Basics.Diagram.Figures {
	/**
	 * Tab figure with round corners.
	 */
	public class RoundTabFigure : TabFigure {
		int xRound = 10;
		int yRound = 10;

		/**
		 * Creates round tab figure
		 * @param xRound X-axis radius of round corners
		 * @param yRound Y-axis radius of round corners
		 */
		public RoundTabFigure(int xRound, int yRound) {
			this.xRound = xRound;
			this.yRound = yRound;
		}
		
		/// <summary>
		/// The underline runs 2*xRound past the tab's right edge, across the box of the inward arc
		/// that fillPath adds at the tab foot; with bounds 100 wide and xRound 10 the tab is 40
		/// wide, and the line spans Left to Left+60.
		/// </summary>
		protected override void paintBottomTabLine(IDrawingGraphics g) {
			Rectangle[] rects = calcRects(Bounds);
			g.DrawLine(BorderPen, rects[0].Left, rects[0].Bottom, 
			           rects[0].Right + 2*xRound, rects[0].Bottom);
		}
		
		protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			Rectangle[] rects = calcRects(bounds);
			
			pathContainer.addArc(rects[0].Left, rects[0].Top,
			                     2*xRound, 2*yRound, 180, 90);
			pathContainer.addArc(rects[0].Right - 2*xRound, rects[0].Top,
			                     2*xRound, 2*yRound, -90, 90);
			pathContainer.addArc(rects[0].Right, rects[0].Bottom - 2*yRound,
			                     2*xRound, 2*yRound, 180, -90);
			
			pathContainer.addArc(rects[1].Right - 2*xRound, rects[1].Top,
			                     2*xRound, 2*yRound, -90, 90);
			pathContainer.addArc(rects[1].Right - 2*xRound, rects[1].Bottom - 2*yRound,
			                     2*xRound, 2*yRound, 0, 90);
			pathContainer.addArc(rects[1].Left, rects[1].Bottom - 2*yRound,
			                     2*xRound, 2*yRound, 90, 90);
		}
		
		protected override AbstractFigure cloneFigure() {
			return new RoundTabFigure(xRound, yRound);
		}
		
		public override bool hasRoundCorners() {
			return true;
		}
	}
}
