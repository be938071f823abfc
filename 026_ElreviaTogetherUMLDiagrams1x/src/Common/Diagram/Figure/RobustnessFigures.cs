using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure
{
	/// <summary>
	/// Base of the stereotype icons (boundary, control, entity, worker): a circle centred in the
	/// bounds, a bit above the middle; the outline for hits and connections is the box around it.
	/// </summary>
	public abstract class StereotypeIconFigure : AbstractFigure
	{
		protected static Rectangle calcCircle(Rectangle bounds)
		{
			int diameter = System.Math.Max(1, System.Math.Min(bounds.Width, bounds.Height) * 3 / 4);
			return new Rectangle(bounds.Left + (bounds.Width - diameter) / 2, bounds.Top + (bounds.Height - diameter) / 2, diameter, diameter);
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

		public override void paintBackground(IDrawingGraphics g, Brush brush)
		{
			g.FillEllipse(brush, calcCircle(Bounds));
		}

		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			g.DrawEllipse(pen, calcCircle(Bounds));
		}
	}

	/// <summary>
	/// Boundary: the circle with a T on its side (a vertical bar on the left joined to the circle).
	/// </summary>
	public class BoundaryFigure : StereotypeIconFigure
	{
		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			Rectangle circle = calcCircle(Bounds);
			int midY = circle.Top + circle.Height / 2;
			int bar = Bounds.Left + (circle.Left - Bounds.Left) / 2;
			base.paintBorder(g, pen);
			g.DrawLine(pen, bar, circle.Top, bar, circle.Bottom);
			g.DrawLine(pen, bar, midY, circle.Left, midY);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new BoundaryFigure();
		}
	}

	/// <summary>
	/// Control: the circle with an arrow head on its top.
	/// </summary>
	public class ControlFigure : StereotypeIconFigure
	{
		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			Rectangle circle = calcCircle(Bounds);
			int midX = circle.Left + circle.Width / 2;
			int a = System.Math.Max(2, circle.Width / 6);
			base.paintBorder(g, pen);
			g.DrawLine(pen, midX, circle.Top, midX + a, circle.Top - a);
			g.DrawLine(pen, midX, circle.Top, midX + a, circle.Top + a);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new ControlFigure();
		}
	}

	/// <summary>
	/// Entity: the circle standing on a line.
	/// </summary>
	public class EntityFigure : StereotypeIconFigure
	{
		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			Rectangle circle = calcCircle(Bounds);
			base.paintBorder(g, pen);
			g.DrawLine(pen, circle.Left, circle.Bottom, circle.Right, circle.Bottom);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new EntityFigure();
		}
	}

	/// <summary>
	/// Business worker: a head on the circle's top and a slash across the body.
	/// </summary>
	public class WorkerFigure : StereotypeIconFigure
	{
		protected static Rectangle calcHead(Rectangle circle)
		{
			int diameter = circle.Width / 3;
			return new Rectangle(circle.Left + (circle.Width - diameter) / 2, circle.Top - diameter / 2, diameter, diameter);
		}

		public override void paintBackground(IDrawingGraphics g, Brush brush)
		{
			base.paintBackground(g, brush);
			g.FillEllipse(brush, calcHead(calcCircle(Bounds)));
		}

		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			Rectangle circle = calcCircle(Bounds);
			base.paintBorder(g, pen);
			g.DrawEllipse(pen, calcHead(circle));
			g.DrawLine(pen, circle.Left + circle.Width / 4, circle.Bottom - circle.Height / 4, circle.Right - circle.Width / 4, circle.Top + circle.Height / 2);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new WorkerFigure();
		}
	}

	/// <summary>
	/// Case worker: the worker with a line under it.
	/// </summary>
	public class CaseWorkerFigure : WorkerFigure
	{
		public override void paintBorder(IDrawingGraphics g, Pen pen)
		{
			Rectangle circle = calcCircle(Bounds);
			base.paintBorder(g, pen);
			g.DrawLine(pen, circle.Left, circle.Bottom, circle.Right, circle.Bottom);
		}

		protected override AbstractFigure cloneFigure()
		{
			return new CaseWorkerFigure();
		}
	}
}
