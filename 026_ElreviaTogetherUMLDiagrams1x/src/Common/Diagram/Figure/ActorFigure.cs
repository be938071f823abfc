using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure
{
	/// <summary>
	/// Stick man: a round head on the top third, a body, arms and two legs. The outline used
	/// for hits and connections is the box around it.
	/// </summary>
	public class ActorFigure : AbstractFigure
	{
		private static Rectangle calcHead(Rectangle bounds)
		{
			int diameter = System.Math.Min(bounds.Width, bounds.Height / 3);
			return new Rectangle(bounds.Left + (bounds.Width - diameter) / 2, bounds.Top, diameter, diameter);
		}

		protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
		{
			pathContainer.addPoint(bounds.Left, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Top);
			pathContainer.addPoint(bounds.Right, bounds.Bottom);
			pathContainer.addPoint(bounds.Left, bounds.Bottom);
		}

		public override void paintShadow(IDrawingGraphics g)
		{
		}

		/// <summary>
		/// Only the head is filled.
		/// </summary>
		public override void paintBackground(IDrawingGraphics g, Brush brush)
		{
			g.FillEllipse(brush, calcHead(Bounds));
		}

		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			Rectangle bounds = Bounds;
			Rectangle head = calcHead(bounds);
			int midX = bounds.Left + bounds.Width / 2;
			int hip = bounds.Top + bounds.Height * 2 / 3;
			int arms = head.Bottom + (hip - head.Bottom) / 3;
			g.DrawEllipse(pen, head);
			g.DrawLine(pen, midX, head.Bottom, midX, hip);
			g.DrawLine(pen, bounds.Left, arms, bounds.Right, arms);
			g.DrawLine(pen, midX, hip, bounds.Left, bounds.Bottom);
			g.DrawLine(pen, midX, hip, bounds.Right, bounds.Bottom);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new ActorFigure();
		}
	}
}
