/*
 * Draws a plain rectangle whose outline is its bounds. It reports itself as rectangular, and
 * hit-testing is a plain rectangle test against either the current bounds or the ones given.
 */
using System;
using System.Drawing;


namespace Elrevia.Together.DrawingSurface.Shapes.Figure {
	/// <summary>
	/// RectangleFigure.
	/// </summary>

	public class RectangleFigure : AbstractFigure {

		public RectangleFigure() {
		}

        #region FigureImp Members

        public override bool isRectangular() {
			return true;
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			pathContainer.addPoint(bounds.Left, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Bottom);
			pathContainer.addPoint(bounds.Left, bounds.Bottom);
		}

		protected override AbstractFigure cloneFigure() {
			return new RectangleFigure();
		}

		#endregion

        #region Shape Members

        /// <summary>
        /// The test uses the bounds directly, with no path test. This is exact here because the
        /// filled shape is exactly those bounds.
        /// </summary>
        public override bool Contains(int x, int y) {
			return Contains(x, y, Bounds);
		}

		public override bool Contains(int x, int y, Rectangle bounds) {
			return bounds.Contains(x, y);
		}

		#endregion
	}
}
