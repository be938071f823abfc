using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure
{
	/// <summary>
	/// Note outline: a rectangle with its top-right corner folded down.
	/// </summary>
	public class NoteFigure : AbstractFigure
	{
		protected const int FoldSize = 10;

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			pathContainer.addPoint(bounds.Left, bounds.Top);
			pathContainer.addPoint(bounds.Right - FoldSize, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top + FoldSize);
			pathContainer.addPoint(bounds.Right, bounds.Bottom);
			pathContainer.addPoint(bounds.Left, bounds.Bottom);
		}

		/// <summary>
		/// Draws the fold's inner edges as well as the outline.
		/// </summary>
		public override void paintBorder(IDrawingGraphics g)
		{
			base.paintBorder(g);
			Rectangle bounds = Bounds;
			g.DrawLine(BorderPen, bounds.Right - FoldSize, bounds.Top, bounds.Right - FoldSize, bounds.Top + FoldSize);
			g.DrawLine(BorderPen, bounds.Right - FoldSize, bounds.Top + FoldSize, bounds.Right, bounds.Top + FoldSize);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new NoteFigure();
		}
	}

	/// <summary>
	/// Note outline whose three unfolded corners are rounded.
	/// </summary>
	public class RoundNoteFigure : NoteFigure
	{
		private int xRound = 10;
		private int yRound = 10;

		public RoundNoteFigure(int xRound, int yRound)
		{
			this.xRound = xRound;
			this.yRound = yRound;
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			pathContainer.addArc(bounds.Left, bounds.Top, 2 * xRound, 2 * yRound, 180, 90);
			pathContainer.addPoint(bounds.Right - FoldSize, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top + FoldSize);
			pathContainer.addArc(bounds.Right - 2 * xRound, bounds.Bottom - 2 * yRound, 2 * xRound, 2 * yRound, 0, 90);
			pathContainer.addArc(bounds.Left, bounds.Bottom - 2 * yRound, 2 * xRound, 2 * yRound, 90, 90);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new RoundNoteFigure(xRound, yRound);
		}

		public override bool hasRoundCorners()
		{
			return true;
		}
	}
}
