/*
 * Draws rectangles with rounded corners. RoundRectFigure rounds all four corners.
 * BottomRoundRectFigure keeps the top corners square and rounds only the bottom two. Each corner
 * arc sits in a box of 2*xRound by 2*yRound placed in its corner of the bounds. Clones copy both
 * radii.
 */
using System.Drawing;


namespace Elrevia.Together.DrawingSurface.Shapes.Figure {
	/// <summary>
	/// RoundRectFigure.
	/// </summary>
	public class RoundRectFigure : AbstractFigure {

		private int xRound = 10;
		private int yRound = 10;

		public RoundRectFigure(
			int xRound,
			int yRound) {
			this.xRound = xRound;
			this.yRound = yRound;
		}
        #region FigureImp Members

        protected override void fillPath(PathContainer pathContainer,
			Rectangle bounds) {
			// Corner arcs are added clockwise, starting at the top-left, so the path container
			// joins them into one closed outline. Bounds narrower than 2*xRound or shorter than
			// 2*yRound make the corner boxes overlap.
			pathContainer.addArc(bounds.Left, bounds.Top,
				2 * this.xRound, 2 * this.yRound, 180, 90);
			pathContainer.addArc(bounds.Right - 2 * this.xRound, bounds.Top,
				2 * this.xRound, 2 * this.yRound, -90, 90);
			pathContainer.addArc(bounds.Right - 2 * this.xRound,
				bounds.Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 0, 90);
			pathContainer.addArc(bounds.Left,
				bounds.Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 90, 90);
		}

		protected override AbstractFigure cloneFigure() {
			return new RoundRectFigure(this.xRound, this.yRound);
		}

		public override bool hasRoundCorners() {
			return true;
		}

		#endregion
	}

	public class BottomRoundRectFigure : AbstractFigure {

		private int xRound = 10;
		private int yRound = 10;

		public BottomRoundRectFigure(
			int xRound,
			int yRound) {
			this.xRound = xRound;
			this.yRound = yRound;
		}

        #region FigureImp Members

        protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			// Two plain points form the square top corners, and the path then continues through
			// the bottom-right and bottom-left arcs.
			pathContainer.addPoint(bounds.Left, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top);
			pathContainer.addArc(bounds.Right - 2 * this.xRound,
				bounds.Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 0, 90);
			pathContainer.addArc(bounds.Left,
				bounds.Bottom - 2 * this.yRound, 2 * this.xRound,
				2 * this.yRound, 90, 90);
		}

		protected override AbstractFigure cloneFigure() {
			return new BottomRoundRectFigure(this.xRound, this.yRound);
		}

		public override bool hasRoundCorners() {
			return true;
		}

		#endregion
	}
}
