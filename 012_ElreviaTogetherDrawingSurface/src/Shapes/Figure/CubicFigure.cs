/*
 * Draws a box seen in perspective from two rectangles of equal size. One sits offset pixels to the
 * right and the other offset pixels lower. calcRects derives both from the current bounds.
 * fillPath traces their six-point silhouette, and paintBorder adds the three inner edges of the
 * front face. correctInsets reserves offset on the top and right for the shifted rectangle.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Figure
{
	/// <summary>
	/// Cubic figure.
	/// </summary>
	public class CubicFigure : AbstractFigure {

		private int offset = 15;

		public CubicFigure() {
		}

		#region FigureImp Members

		public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer) {
			return new Insets(oldInsets.top + offset, oldInsets.left,
				oldInsets.bottom, oldInsets.right + offset);
		}

		/// <summary>
		/// Element 0 is the back face: it is moved right and keeps the top edge. Element 1 is the
		/// front face: it is moved down and keeps the left edge. Bounds (0,0,100,80) give
		/// (15,0,85,65) and (0,15,85,65).
		/// </summary>
		private Rectangle[] calcRects(
			Rectangle bounds) {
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
		/// The outer border comes from the base. These lines add the front face's top and right
		/// edges and the diagonal joining the front and back top-right corners.
		/// </summary>
		public override void paintBorder(IDrawingGraphics g) {
			base.paintBorder(g);
			Rectangle[] rects = this.calcRects(Bounds);
			g.DrawLine(BorderPen, rects[1].Left, rects[1].Top,
				rects[1].Right, rects[1].Top);
			g.DrawLine(BorderPen, rects[1].Right, rects[1].Top,
				rects[1].Right, rects[1].Bottom);

			g.DrawLine(BorderPen, rects[1].Right, rects[1].Top,
				rects[0].Right, rects[0].Top);
		}

		protected override void fillPath(PathContainer pathContainer,
			Rectangle bounds) {
			Rectangle[] rects = this.calcRects(bounds);
			// The points run from the front bottom-left corner up and over the back face and then
			// down to the front bottom-right corner. This order keeps the outline free of
			// crossings.
			pathContainer.addPoint(rects[1].Left, rects[1].Bottom); //0
			pathContainer.addPoint(rects[1].Left, rects[1].Top); //1
			pathContainer.addPoint(rects[0].Left, rects[0].Top); //2
			pathContainer.addPoint(rects[0].Right, rects[0].Top); //3
			pathContainer.addPoint(rects[0].Right, rects[0].Bottom); //4
			pathContainer.addPoint(rects[1].Right, rects[1].Bottom); //5
		}

		protected override AbstractFigure cloneFigure() {
			return new CubicFigure();
		}

		#endregion
    }
}
