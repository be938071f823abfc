using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure
{
	/// <summary>
	/// Component outline: a box with two small rectangles standing out of its left side.
	/// </summary>
	public class ComponentFigure : AbstractFigure
	{
		protected const int TabWidth = 20;
		protected const int TabHeight = 10;

		/// <summary>
		/// The body starts half a tab to the right; the tabs sit at a quarter and at the middle
		/// of its height.
		/// </summary>
		protected static Rectangle[] calcRects(Rectangle bounds)
		{
			Rectangle body = new Rectangle(bounds.Left + TabWidth / 2, bounds.Top, bounds.Width - TabWidth / 2, bounds.Height);
			Rectangle upper = new Rectangle(bounds.Left, bounds.Top + bounds.Height / 4 - TabHeight / 2, TabWidth, TabHeight);
			Rectangle lower = new Rectangle(bounds.Left, bounds.Top + bounds.Height / 2 + TabHeight / 2, TabWidth, TabHeight);
			return new Rectangle[] { body, upper, lower };
		}

		public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer)
		{
			return new Insets(oldInsets.top, oldInsets.left + TabWidth, oldInsets.bottom, oldInsets.right);
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			Rectangle[] rects = calcRects(bounds);
			pathContainer.addPoint(rects[0].Left, rects[0].Top);
			pathContainer.addPoint(rects[0].Right, rects[0].Top);
			pathContainer.addPoint(rects[0].Right, rects[0].Bottom);
			pathContainer.addPoint(rects[0].Left, rects[0].Bottom);
			addTabs(pathContainer, rects);
		}

		/// <summary>
		/// Goes up the body's left side around the lower tab, then the upper one.
		/// </summary>
		protected static void addTabs(PathContainer pathContainer, Rectangle[] rects)
		{
			for (int i = 2; i >= 1; i--)
			{
				pathContainer.addPoint(rects[0].Left, rects[i].Bottom);
				pathContainer.addPoint(rects[i].Left, rects[i].Bottom);
				pathContainer.addPoint(rects[i].Left, rects[i].Top);
				pathContainer.addPoint(rects[0].Left, rects[i].Top);
			}
		}

		/// <summary>
		/// Draws the tabs' right halves inside the body as well as the outline.
		/// </summary>
		public override void paintBorder(IDrawingGraphics g)
		{
			base.paintBorder(g);
			Rectangle[] rects = calcRects(Bounds);
			for (int i = 1; i <= 2; i++)
			{
				g.DrawLine(BorderPen, rects[0].Left, rects[i].Top, rects[i].Right, rects[i].Top);
				g.DrawLine(BorderPen, rects[i].Right, rects[i].Top, rects[i].Right, rects[i].Bottom);
				g.DrawLine(BorderPen, rects[i].Right, rects[i].Bottom, rects[0].Left, rects[i].Bottom);
			}
		}

		protected override AbstractFigure cloneFigure()
		{
			return new ComponentFigure();
		}
	}

	/// <summary>
	/// Component outline whose body has round corners.
	/// </summary>
	public class RoundComponentFigure : ComponentFigure
	{
		private int xRound = 10;
		private int yRound = 10;

		public RoundComponentFigure(int xRound, int yRound)
		{
			this.xRound = xRound;
			this.yRound = yRound;
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			Rectangle[] rects = calcRects(bounds);
			pathContainer.addArc(rects[0].Left, rects[0].Top, 2 * xRound, 2 * yRound, 180, 90);
			pathContainer.addArc(rects[0].Right - 2 * xRound, rects[0].Top, 2 * xRound, 2 * yRound, -90, 90);
			pathContainer.addArc(rects[0].Right - 2 * xRound, rects[0].Bottom - 2 * yRound, 2 * xRound, 2 * yRound, 0, 90);
			pathContainer.addArc(rects[0].Left, rects[0].Bottom - 2 * yRound, 2 * xRound, 2 * yRound, 90, 90);
			addTabs(pathContainer, rects);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new RoundComponentFigure(xRound, yRound);
		}

		public override bool hasRoundCorners()
		{
			return true;
		}
	}
}
