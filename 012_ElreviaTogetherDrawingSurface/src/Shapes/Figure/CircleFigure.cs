/*
 * Draws a circle inside a figure's bounds and sizes its insets so that content fits either around
 * the circle or inside it. correctInsets grows the caller's insets by equal amounts on opposite
 * sides. fillPath gives the circle outline to the base class's path building. A shadow is painted
 * only when the figure was built without an outline.
 */
using System;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Util;


namespace Elrevia.Together.DrawingSurface.Shapes.Figure
{
	/// <summary>
	/// Circle figure.
	/// </summary>
	public class CircleFigure : AbstractFigure {

		private const int margin = 3;
		private bool myOutline;

		public CircleFigure() : this(true) {
		}

		public CircleFigure(bool outline) {
			myOutline = outline;
		}

        #region FigureImp Members

        /// <summary>
        /// With outContainer, the padded content's diagonal is used as the circle's size. For a
        /// 100x60 size with zero oldInsets width and height, the diagonal is about 116.6, which
        /// adds 9 on the left and right and 29 on the top and bottom.
        /// </summary>
        public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer) {
			const double sqrt2 = 1.4142135623730950488016887242097d;
			int deltaLeftOrRight = 0;
			int deltaTopOrBottom = 0;
			if (outContainer) {
				Size newSize = new Size(size.Width + oldInsets.width, size.Height + oldInsets.height);
				double radius = Math.Sqrt((double)newSize.Width * newSize.Width + (double)newSize.Height * newSize.Height);
				deltaLeftOrRight = (int)Math.Ceiling((radius - size.Width - oldInsets.width) / 2);
				deltaTopOrBottom = (int) Math.Ceiling((radius - size.Height - oldInsets.height) / 2);
			}
			else {
				// Inside the circle, content gets the square inscribed in a circle whose diameter
				// is the smaller side. For 100x60 that gives a side of about 42.4 and a step of
				// about 8.8, so left and right each gain 28 and top and bottom each gain 8.
				double diameter = Math.Min(size.Width, size.Height);
				double side = diameter / sqrt2;
				double step = (diameter-side) / 2;
				deltaLeftOrRight = (int)(step + Math.Ceiling(size.Width - diameter) / 2);
				deltaTopOrBottom = (int)(step + Math.Ceiling(size.Height - diameter) / 2);
			}
			return new Insets(oldInsets.top + deltaTopOrBottom,
				oldInsets.left + deltaLeftOrRight,
				oldInsets.bottom + deltaTopOrBottom,
				oldInsets.right + deltaLeftOrRight);
		}

		/// <summary>
		/// Centres a square on the bounds, using the smaller side, then shrinks it by margin on
		/// each side. Bounds (0,0,100,60) give (23,3,54,54).
		/// </summary>
		private static Rectangle calcCircle(Rectangle bounds) {
			int diameter = Math.Min(bounds.Width, bounds.Height);
			Point center = new Point((int) (bounds.X + (float) (bounds.Width)/2),
                (int) (bounds.Y + (float) (bounds.Height)/2));
			return new Rectangle(
				(int)(center.X - (float)(diameter)/2) + margin,
				(int)(center.Y - (float)(diameter)/2) + margin,
				diameter - 6,
				diameter - 6);
		}

		public override void paintShadow(IDrawingGraphics g) {
			if (!myOutline){
				base.paintShadow(g);
			}
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			pathContainer.addArc(calcCircle(bounds), 0, 360);
		}

		protected override AbstractFigure cloneFigure() {
			return new CircleFigure(myOutline);
		}

		#endregion
	}
}
