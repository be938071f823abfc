/*
 * Draws an ellipse filling the figure's bounds. It scales the insets by the square root of two, so
 * that a rectangle of content either encloses the ellipse or fits inside it. Connection points are
 * placed on the ellipse itself, found from the angle towards the incoming point. The highlight
 * border is drawn as an ellipse too.
 */
using System;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Shapes.Figure
{
	/// <summary>
	/// EllipseFigure
	/// </summary>

	public class EllipseFigure : AbstractFigure{

		public EllipseFigure() {
		}

        #region FigureImp Members

        public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer) {
			const double sqrt2 = 1.4142135623730950488016887242097d;
			int deltaLeftOrRight = 0;
			int deltaTopOrBottom = 0;
			
			Insets insets = Insets.Empty;

			// For a 100x60 size with zero oldInsets width and height, the outer size becomes
			// 142x85, which adds 21 on the left and right and 13 on the top and bottom.
			if (outContainer) {
				Size newSize = new Size((int)Math.Ceiling((size.Width + oldInsets.width) * sqrt2),
                    (int)Math.Ceiling((size.Height + oldInsets.height) * sqrt2));
				deltaLeftOrRight = (int) Math.Ceiling((newSize.Width - size.Width - oldInsets.width) / 2d);
				deltaTopOrBottom = (int) Math.Ceiling((newSize.Height - size.Height - oldInsets.height) / 2d);
			}
			else {
				// For 100x60, the inner size becomes 71x43, so left and right each gain 15 and top
				// and bottom each gain 9.
				Size newSize = new Size((int)Math.Ceiling(size.Width / sqrt2), (int)Math.Ceiling(size.Height / sqrt2));
				deltaLeftOrRight = (int)Math.Ceiling((size.Width - newSize.Width) / 2d);
				deltaTopOrBottom = (int)Math.Ceiling((size.Height - newSize.Height) / 2d);
			}
			insets = new Insets(oldInsets.top + deltaTopOrBottom,
				oldInsets.left + deltaLeftOrRight,
				oldInsets.bottom + deltaTopOrBottom,
				oldInsets.right + deltaLeftOrRight);
			return insets;
		}

		/// <summary>
		/// The angle from the box towards fromPoint is mapped back onto the oval, so link ends land
		/// on the ellipse rather than on its bounding box.
		/// </summary>
		public override Point getConnectionPoint(Point fromPoint, Rectangle displayBox) {
			return Geom.OvalAngleToPoint(displayBox, Geom.PointToAngle(displayBox, fromPoint));
		}

		public override void paintHighlightBorder(IDrawingGraphics g, Rectangle bounds, Pen hlPen) {
			g.DrawEllipse(hlPen, bounds);
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			pathContainer.addArc(bounds, 0, 360);
		}

		protected override AbstractFigure cloneFigure() {
			return new EllipseFigure();
		}

		#endregion
	}
}
