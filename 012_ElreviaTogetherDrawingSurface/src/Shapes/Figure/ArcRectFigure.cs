using System.Drawing;


namespace Elrevia.Together.DrawingSurface.Shapes.Figure {
	/// <summary>
	/// Rectangle whose left and right sides are half circles as tall as the bounds.
	/// </summary>
	public class ArcRectFigure : AbstractFigure {

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
			int d = System.Math.Min(bounds.Height, bounds.Width);
			pathContainer.addArc(bounds.Left, bounds.Top, d, bounds.Height, 90, 180);
			pathContainer.addArc(bounds.Right - d, bounds.Top, d, bounds.Height, -90, 180);
		}

		public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer) {
			int r = System.Math.Min(size.Height, size.Width) / 2;
			return new Insets(oldInsets.top, oldInsets.left + r / 2, oldInsets.bottom, oldInsets.right + r / 2);
		}

		protected override AbstractFigure cloneFigure() {
			return new ArcRectFigure();
		}

		public override bool hasRoundCorners() {
			return true;
		}
	}
}
