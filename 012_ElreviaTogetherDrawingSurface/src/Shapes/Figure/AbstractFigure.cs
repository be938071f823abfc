using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Shapes.Figure
{
	/// <summary>
	/// Outline of a node: subclasses give the path for a bounds rectangle in fillPath, and the
	/// figure paints shadow, background and border of its owner along that path.
	/// </summary>
	public abstract class AbstractFigure : IDisposable
	{
		private IShape myOwner;
		private GraphicsPath myPath;
		private Rectangle myPathBounds;

		protected abstract void fillPath(PathContainer pathContainer, Rectangle bounds);

		protected abstract AbstractFigure cloneFigure();

		public IShape Owner
		{
			get { return myOwner; }
			set { myOwner = value; }
		}

		/// <summary>
		/// The owner's display box; empty while the figure has no owner.
		/// </summary>
		public Rectangle Bounds
		{
			get { return myOwner != null ? myOwner.DisplayBox : Rectangle.Empty; }
		}

		public ShapeStyle Style
		{
			get { return myOwner.Style; }
		}

		public virtual Pen BorderPen
		{
			get { return DrawingObjectPool.Instance.getPen(Style.ForegroundColor, Style.LineWidth, Style.LineStyle, Style.LinePattern); }
		}

		public virtual bool isRectangular()
		{
			return false;
		}

		public virtual bool hasRoundCorners()
		{
			return false;
		}

		public virtual Insets correctInsets(Insets oldInsets, Size size, bool outContainer)
		{
			return oldInsets;
		}

		/// <summary>
		/// Where the line from fromPoint to the centre of the box crosses the outline; the crossing
		/// nearest to fromPoint wins. Without a crossing the point on the box border is taken.
		/// </summary>
		public virtual Point getConnectionPoint(Point fromPoint, Rectangle displayBox)
		{
			PointF center = Geom.RectangleCenter(new RectangleF(displayBox.X, displayBox.Y, displayBox.Width, displayBox.Height));
			PointF from = new PointF(fromPoint.X, fromPoint.Y);
			bool found = false;
			PointF best = PointF.Empty;
			foreach (IPathSegment segment in PathContainer.getClosedPath(getPathContainer(displayBox).getPathSegments()))
			{
				foreach (PointF pt in segment.intersectWithLine(from, center))
				{
					if (!found || Geom.distance(from, pt) < Geom.distance(from, best))
					{
						best = pt;
						found = true;
					}
				}
			}
			if (found)
			{
				return Point.Round(best);
			}
			return Geom.AngleToPoint(displayBox, Geom.PointToAngle(displayBox, fromPoint));
		}

		public IPathContainer getPathContainer()
		{
			return getPathContainer(Bounds);
		}

		public IPathContainer getPathContainer(Rectangle bounds)
		{
			PathContainer pathContainer = new PathContainer();
			fillPath(pathContainer, bounds);
			return pathContainer;
		}

		/// <summary>
		/// The outline for the current bounds, rebuilt only when the bounds change.
		/// </summary>
		protected GraphicsPath GPath
		{
			get
			{
				Rectangle bounds = Bounds;
				if (myPath == null || bounds != myPathBounds)
				{
					if (myPath != null)
					{
						myPath.Dispose();
					}
					PathContainer pathContainer = new PathContainer();
					fillPath(pathContainer, bounds);
					myPath = pathContainer.toGraphicsPath();
					myPathBounds = bounds;
				}
				return myPath;
			}
		}

		public GraphicsPath getGraphicsPathClone()
		{
			return (GraphicsPath)GPath.Clone();
		}

		public virtual bool Contains(int x, int y)
		{
			return Contains(x, y, Bounds);
		}

		public virtual bool Contains(int x, int y, Rectangle bounds)
		{
			return Contains(x, y, bounds, getPathContainer(bounds));
		}

		/// <summary>
		/// A point outside the bounds is never inside; otherwise the closed path decides.
		/// </summary>
		public static bool Contains(int x, int y, Rectangle bounds, IPathContainer pathContainer)
		{
			if (!bounds.Contains(x, y))
			{
				return false;
			}
			using (GraphicsPath path = toGraphicsPath(pathContainer))
			{
				return path.IsVisible(x, y);
			}
		}

		private static GraphicsPath toGraphicsPath(IPathContainer pathContainer)
		{
			if (pathContainer is PathContainer)
			{
				return ((PathContainer)pathContainer).toGraphicsPath();
			}
			GraphicsPath path = new GraphicsPath();
			PointF last = PointF.Empty;
			foreach (IPathSegment segment in pathContainer.getPathSegments())
			{
				foreach (PathContainer.PathItem item in segment.getPathItems())
				{
					if (item.myType == 1)
					{
						path.AddLine(last, item.myPoint1);
						last = item.myPoint1;
					}
					else if (item.myType == 3)
					{
						path.AddBezier(last, item.myPoint1, item.myPoint2, item.myPoint3);
						last = item.myPoint3;
					}
					else
					{
						last = item.myPoint1;
					}
				}
			}
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Layer 1 is the shadow, 2 the background and 3 the border.
		/// </summary>
		public void paint(IDrawingGraphics g, int layer)
		{
			switch (layer)
			{
				case 1:
					paintShadow(g);
					break;
				case 2:
					paintBackground(g);
					break;
				case 3:
					paintBorder(g);
					break;
			}
		}

		public virtual void paintShadow(IDrawingGraphics g)
		{
			using (GraphicsPath shadow = getGraphicsPathClone())
			using (Matrix shift = new Matrix())
			{
				shift.Translate(Style.ShadowDistance, Style.ShadowDistance);
				shadow.Transform(shift);
				g.FillPath(new SolidBrush(Style.ShadowColor), shadow);
			}
		}

		public virtual void paintBackground(IDrawingGraphics g)
		{
			Rectangle bounds = Bounds;
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			Brush brush;
			if (Style.GradientOn)
			{
				Color from = Style.GradientForward ? Style.GradientColor1 : Style.GradientColor2;
				Color to = Style.GradientForward ? Style.GradientColor2 : Style.GradientColor1;
				brush = new LinearGradientBrush(bounds, from, to, Style.GradientMode);
			}
			else
			{
				brush = new SolidBrush(Style.BackgroundColor);
			}
			paintBackground(g, brush);
			brush.Dispose();
		}

		public virtual void paintBackground(IDrawingGraphics g, Brush brush)
		{
			g.FillPath(brush, GPath);
		}

		public virtual void paintBorder(IDrawingGraphics g)
		{
			paintBorder(g, BorderPen);
		}

		public virtual void paintBorder(IDrawingGraphics g, Pen pen)
		{
			g.DrawPath(pen, GPath);
		}

		public virtual void paintHighlightBorder(IDrawingGraphics g, Rectangle bounds, Pen hlPen)
		{
			using (GraphicsPath path = toGraphicsPath(getPathContainer(bounds)))
			{
				g.DrawPath(hlPen, path);
			}
		}

		public virtual void Dispose()
		{
			if (myPath != null)
			{
				myPath.Dispose();
				myPath = null;
			}
			myOwner = null;
		}
	}
}
