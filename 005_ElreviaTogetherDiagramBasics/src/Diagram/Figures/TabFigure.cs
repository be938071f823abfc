using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;


namespace Elrevia.Together.Diagram.Basics.Diagram.Figures {
	/**
	 * Tab figure
	 */
	public class TabFigure : AbstractFigure {
		
		// TabHeight - is Y size of "ears"
		const int TabHeight = 20;
		
		// TabWidthCoeff - determines the width of the tab area.
		const double TabWidthCoeff = .4;
		
		/// <summary>
		/// Reserves TabHeight above the content so that nothing is laid out inside the tab strip.
		/// For example, a top inset of 5 becomes 25.
		/// </summary>
		public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer) {
			return new Insets(oldInsets.top + TabHeight, oldInsets.left, oldInsets.bottom, oldInsets.right);
		}
		
		/**
		 * calculates inner rectangles for drawing. Uses two ractangles - left 
		 * top - that is acting as a tab, and bottom that is acting as drawing area.
		 * @param bounds
		 * @return array od rectangles, first is to be used for tab area, latter
		 * for inner area.
		 */ 
		protected static Rectangle[] calcRects(Rectangle bounds) {
			// The tab is 40% of the width, truncated. A width of 125 gives a tab 50 wide and 20
			// high.
			Rectangle left = new Rectangle(bounds.Left, bounds.Top, (int)(bounds.Width*TabWidthCoeff), TabHeight);
			// The body starts below the tab. A bounds height under TabHeight gives it a negative
			// height.
			Rectangle right = new Rectangle(bounds.Left, bounds.Top+TabHeight, bounds.Width, 
			                                bounds.Height-TabHeight);
			return new Rectangle[] {left, right};
		}
		
		/**
		 * Paints border with different additional tab line
		 * @see #paintBottomTabLine
		 */
		public override void paintBorder(IDrawingGraphics g) {
			base.paintBorder(g);
			paintBottomTabLine(g);
		}
		
		/**
		 * Paints the line after tab. This is done to divide "tabes" area from 
		 * drawing area.
		 * @param g Graphics
		 */
		protected virtual void paintBottomTabLine(IDrawingGraphics g) {
			Rectangle[] rects = calcRects(Bounds);
			// Draws the tab's bottom edge as a divider between the tab and the body.
			g.DrawLine(BorderPen, rects[0].Left, rects[0].Bottom, rects[0].Right, rects[0].Bottom);
		}
		
		/**
		 * Adds points to path container.
		 * @param pathContainer path container
		 * @param bounds to use as boundaries
		 * @see DrawingSurface.Shapes.Figure.AbstractFigure#fillPath
		 */
		protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			// Outline runs clockwise: along the tab top, down the tab's right side, across to the
			// body's right edge, then down and left. The path is closed back to the start by the
			// container.
			Rectangle[] rects = calcRects(bounds);
			pathContainer.addPoint(rects[0].Left, rects[0].Top);
			pathContainer.addPoint(rects[0].Right, rects[0].Top);
			pathContainer.addPoint(rects[0].Right, rects[0].Bottom);
			pathContainer.addPoint(rects[1].Right, rects[1].Top);
			pathContainer.addPoint(rects[1].Right, rects[1].Bottom);
			pathContainer.addPoint(rects[1].Left, rects[1].Bottom);
		}
		
		/**
		 * Creates clone of the <code>AbstractFigure</code>
		 * @return clone of the figure
		 * @see DrawingSurface.Shapes.Figure.AbstractFigure#cloneFigure
		 */
		protected override AbstractFigure cloneFigure() {
			return new TabFigure();
		}
	}
}
