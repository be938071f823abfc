using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure
{
	/// <summary>
	/// Signal receipt outline: a box with a notch cut into its left side.
	/// </summary>
	public class SignalReceiptFigure : AbstractFigure
	{
		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			int depth = System.Math.Min(bounds.Height / 2, bounds.Width / 4);
			pathContainer.addPoint(bounds.Left, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Bottom);
			pathContainer.addPoint(bounds.Left, bounds.Bottom);
			pathContainer.addPoint(bounds.Left + depth, bounds.Top + bounds.Height / 2f);
		}

		public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer)
		{
			return new Insets(oldInsets.top, oldInsets.left + System.Math.Min(size.Height / 2, size.Width / 4), oldInsets.bottom, oldInsets.right);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new SignalReceiptFigure();
		}
	}

	/// <summary>
	/// Signal sending outline: a box whose right side is a point.
	/// </summary>
	public class SignalSendFigure : AbstractFigure
	{
		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			int depth = System.Math.Min(bounds.Height / 2, bounds.Width / 4);
			pathContainer.addPoint(bounds.Left, bounds.Top);
			pathContainer.addPoint(bounds.Right - depth, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top + bounds.Height / 2f);
			pathContainer.addPoint(bounds.Right - depth, bounds.Bottom);
			pathContainer.addPoint(bounds.Left, bounds.Bottom);
		}

		public override Insets correctInsets(Insets oldInsets, Size size, bool outContainer)
		{
			return new Insets(oldInsets.top, oldInsets.left, oldInsets.bottom, oldInsets.right + System.Math.Min(size.Height / 2, size.Width / 4));
		}

		protected override AbstractFigure cloneFigure()
		{
			return new SignalSendFigure();
		}
	}
}
