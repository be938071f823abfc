/*
 * Draws two overlapping rectangles, one shifted offset pixels to the right and the other offset
 * pixels down. TwoRectanglesFigure traces their joint outline in fillPath and then draws the front
 * rectangle over it through the overridable drawFrontRect. RoundTwoRectFigure reuses calcRects and
 * the inset rules but rounds the visible corners. correctInsets reserves offset on the top and
 * right for the shifted rectangle.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Figure
{
	/// <summary>
	/// TwoRectFigure.
	/// </summary>
	public class TwoRectanglesFigure : AbstractFigure {

		private int offset = 3;

		public TwoRectanglesFigure() {
		}

        #region FigureImp Members

        public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer) {
			return new Insets(oldInsets.top + offset, oldInsets.left,
				oldInsets.bottom, oldInsets.right + offset);
		}

		/// <summary>
		/// Element 0 is the back rectangle, moved right; element 1 is the front rectangle, moved
		/// down. Both keep the bounds' size minus offset. Subclasses depend on this order.
		/// </summary>
		protected Rectangle[] calcRects(Rectangle bounds) {
			Rectangle bottomRect = new Rectangle(bounds.X + this.offset,
				bounds.Y,
				bounds.Width - this.offset,
				bounds.Height - this.offset);
			Rectangle topRect = new Rectangle(bounds.X,
				bounds.Y + this.offset,
				bounds.Width - this.offset,
				bounds.Height - this.offset);

			return new Rectangle[] { bottomRect, topRect };
		}

		/// <summary>
		/// The front rectangle is drawn after the base border, so its edges show on top of the
		/// union outline.
		/// </summary>
		public override void paintBorder(IDrawingGraphics g) {
			base.paintBorder(g);
			drawFrontRect(g);
		}

		protected virtual void drawFrontRect(IDrawingGraphics g) {
			Rectangle[] rects = this.calcRects(Bounds);
			g.DrawRectangle(BorderPen, rects[1]);
		}

		protected override void fillPath(PathContainer pathContainer,
			Rectangle bounds) {
			Rectangle[] rects = this.calcRects(bounds);

			// This is the eight-corner outline of the union. Bounds (0,0,50,40) give
			// (3,0),(50,0),(50,37),(47,37),(47,40),(0,40),(0,3),(3,3). The fourth and last points
			// are the notches where the two rectangles meet.
			pathContainer.addPoint(rects[0].Left, rects[0].Top);
			pathContainer.addPoint(rects[0].Right, rects[0].Top);
			pathContainer.addPoint(rects[0].Right, rects[0].Bottom);
			pathContainer.addPoint(rects[1].Right, rects[0].Bottom);
			pathContainer.addPoint(rects[1].Right, rects[1].Bottom);
			pathContainer.addPoint(rects[1].Left, rects[1].Bottom);
			pathContainer.addPoint(rects[1].Left, rects[1].Top);
			pathContainer.addPoint(rects[0].Left, rects[1].Top);
		}

		protected override AbstractFigure cloneFigure() {
			return new TwoRectanglesFigure();
		}

		#endregion
	}

	public class RoundTwoRectFigure : TwoRectanglesFigure {
		private int xRound = 10;
		private int yRound = 10;

		public RoundTwoRectFigure(int xRound,
			int yRound) {
			this.xRound = xRound;
			this.yRound = yRound;
		}

		#region TwoRectFigure
		protected override void fillPath(PathContainer pathContainer,
			Rectangle bounds)
		{
			// Six arcs follow the same route as the eight-point outline: three back corners, then
			// three front corners. The corners where the rectangles meet are joined by straight
			// segments between the arcs.
			Rectangle[] rects = this.calcRects(bounds);
			pathContainer.addArc(rects[0].Left, rects[0].Top,
				2 * this.xRound, 2 * this.yRound, 180, 90);
			pathContainer.addArc(rects[0].Right - 2 * this.xRound, rects[0].Top,
				2 * this.xRound, 2 * this.yRound, -90, 90);
			pathContainer.addArc(rects[0].Right - 2 * this.xRound,
				rects[0].Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 0, 90);
			pathContainer.addArc(rects[1].Right - 2 * this.xRound,
				rects[1].Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 0, 90);
			pathContainer.addArc(rects[1].Left,
				rects[1].Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 90, 90);
			pathContainer.addArc(rects[1].Left, rects[1].Top,
				2 * this.xRound, 2 * this.yRound, 180, 90);
		}

		/// <summary>
		/// Only the front rectangle's inner edges are drawn: the top edge from the back rectangle's
		/// left side to the start of the corner, the rounded top-right corner, and the right side
		/// down to the back rectangle's bottom. The rest of the front rectangle already lies on the
		/// outline.
		/// </summary>
		protected override void drawFrontRect(IDrawingGraphics g)
		{
			Rectangle[] rects = this.calcRects(Bounds);
			g.DrawLine(BorderPen, rects[0].Left, rects[1].Top,
				rects[1].Right - this.xRound, rects[1].Top);
			g.DrawArc(BorderPen, rects[1].Right - 2*this.xRound, rects[1].Top,
				2 * this.xRound, 2 * this.yRound, -90, 90);
			g.DrawLine(BorderPen, rects[1].Right, rects[1].Top + this.yRound,
				rects[1].Right, rects[0].Bottom);
		}
		#endregion


		protected override AbstractFigure cloneFigure() {
			return new RoundTwoRectFigure(this.xRound, this.yRound);
		}

		public override bool hasRoundCorners() {
			return true;
		}
	}
}
