/*
 * Converts values between drawing space and zoomed view space: scale multiplies by the zoom factor
 * and unscale divides by it. Overloads cover ints, floats, points, sizes, rectangles, point
 * arrays, fonts, pens, and mouse and drag event arguments, each built from the scalar methods.
 * Integer results go through Math.Round or Math.Ceiling, so scaling and then unscaling can drift
 * by one unit, while the float overloads keep the full product. The event overloads apply unscale,
 * which maps view positions back into drawing space.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class ZoomHelper
	{
		/// <summary>
		/// Math.Round here uses its default to-even midpoint rule: 5 at scale 2 gives 2.5, which
		/// rounds to 2, and 7 at scale 2 gives 3.5, which rounds to 4.
		/// </summary>
		public static int unscale(int x, float myScale)
		{
			return (int)Math.Round(x / myScale);
		}

		public static Point unscale(Point toScale, float myScale)
		{
			return new Point(unscale(toScale.X, myScale), unscale(toScale.Y, myScale));
		}

		public static Size unscale(Size toScale, float myScale)
		{
			return new Size(unscale(toScale.Width, myScale), unscale(toScale.Height, myScale));
		}

		public static Rectangle unscale(Rectangle toScale, float myScale)
		{
			return new Rectangle(
				unscale(toScale.X, myScale), unscale(toScale.Y, myScale),
				unscale(toScale.Width, myScale), unscale(toScale.Height, myScale));
		}
        
		/// <summary>
		/// Rounds the product to the nearest integer with the same to-even rule: 3 at scale 1.5
		/// gives 4.5, which becomes 4.
		/// </summary>
		public static int roundScale(int x, float myScale)
		{
			return (int)Math.Round(x * myScale);
		}

		public static int roundScale(float x, float myScale)
		{
			return (int)Math.Round(x * myScale);
		}

		/// <summary>
		/// Rounds up, so a scaled extent never comes out smaller than the exact product: 3 at scale
		/// 1.5 gives 4.5, which becomes 5.
		/// </summary>
		public static int ceilScale(int x, float myScale)
		{
			return (int)Math.Ceiling(x * myScale);
		}

		public static float scale(int x, float myScale)
		{
			return x * myScale;
		}

		public static float scale(float x, float myScale)
		{
			return x * myScale;
		}

		public static Point roundScale(Point toScale, float myScale)
		{
			return new Point(roundScale(toScale.X, myScale), roundScale(toScale.Y, myScale));
		}

		public static Point ceilScale(Point toScale, float myScale)
		{
			return new Point(ceilScale(toScale.X, myScale), ceilScale(toScale.Y, myScale));
		}

		/// <summary>
		/// The result is a PointF holding the exact product, with no rounding.
		/// </summary>
		public static PointF scale(Point toScale, float myScale)
		{
			return new PointF((float)(toScale.X * myScale), (float)(toScale.Y * myScale));
		}

		public static PointF scale(PointF toScale, float myScale)
		{
			return new PointF((float)(toScale.X * myScale), (float)(toScale.Y * myScale));
		}

		/// <summary>
		/// Each coordinate is rounded to a whole number but returned in a PointF.
		/// </summary>
		public static PointF roundScale(PointF toScale, float myScale)
		{
			return new PointF((float)roundScale(toScale.X, myScale), (float)roundScale(toScale.Y, myScale));
		}

		public static Size roundScale(Size toScale, float myScale)
		{
			return new Size(roundScale(toScale.Width, myScale), roundScale(toScale.Height, myScale));
		}

		public static Size ceilScale(Size toScale, float myScale)
		{
			return new Size(ceilScale(toScale.Width, myScale), ceilScale(toScale.Height, myScale));
		}

		public static SizeF scale(Size toScale, float myScale)
		{
			return new SizeF(scale(toScale.Width, myScale), scale(toScale.Height, myScale));
		}

		public static SizeF scale(SizeF toScale, float myScale)
		{
			return new SizeF(scale(toScale.Width, myScale), scale(toScale.Height, myScale));
		}

		public static Rectangle roundScale(Rectangle rect, float myScale)
		{
			return new Rectangle(
				roundScale(rect.X, myScale), roundScale(rect.Y, myScale),
				roundScale(rect.Width, myScale), roundScale(rect.Height, myScale));
		}

		public static Rectangle roundScale(RectangleF rect, float myScale)
		{
			return new Rectangle(
				roundScale(rect.X, myScale), roundScale(rect.Y, myScale),
				roundScale(rect.Width, myScale), roundScale(rect.Height, myScale));
		}

		/// <summary>
		/// Position is rounded while width and height are rounded up: at scale 1.5 the rectangle
		/// (3, 3, 3, 3) becomes (4, 4, 5, 5).
		/// </summary>
		public static Rectangle ceilScale(Rectangle rect, float myScale)
		{
			return new Rectangle(
				roundScale(rect.X, myScale), roundScale(rect.Y, myScale),
				ceilScale(rect.Width, myScale), ceilScale(rect.Height, myScale));
		}

		public static RectangleF scale(Rectangle rect, float myScale)
		{
			return new RectangleF(
				scale(rect.X, myScale), scale(rect.Y, myScale),
				scale(rect.Width, myScale), scale(rect.Height, myScale));
		}

		public static RectangleF scale(RectangleF rect, float myScale)
		{
			return new RectangleF(
				scale(rect.X, myScale), scale(rect.Y, myScale),
				scale(rect.Width, myScale), scale(rect.Height, myScale));
		}

		/// <summary>
		/// Returns a new array of the same length and leaves the input unchanged; an empty input
		/// gives an empty array.
		/// </summary>
		public static PointF[] scale(Point[] toScale, float myScale)
		{
			PointF[] ret = new PointF[toScale.Length];

			for (int i=0; i<toScale.Length; i++)
				ret[i] = scale(toScale[i], myScale);

			return ret;
		}

		public static PointF[] scale(PointF[] toScale, float myScale)
		{
			PointF[] ret = new PointF[toScale.Length];

			for (int i=0; i<toScale.Length; i++)
				ret[i] = scale(toScale[i], myScale);

			return ret;
		}

		/// <summary>
		/// The new size is the original Size times the scale, read in the original font's own unit
		/// but applied in pixels, so a 10-point font at scale 2 becomes a 20-pixel font. The caller
		/// owns the returned Font.
		/// </summary>
		public static Font scale(Font toScale, float myScale)
		{
			return new Font(
				toScale.Name, scale(toScale.Size, myScale), toScale.Style,
				GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Width is clamped to at least 1, so width 1 at scale 0.5 stays 1 rather than becoming
		/// 0.5. Only colour, width and, for non-solid styles, dash style and pattern are copied;
		/// other properties take Pen defaults. The caller owns the returned Pen.
		/// </summary>
		public static Pen scale(Pen toScale, float myScale)
		{
			float newWidth = scale(toScale.Width, myScale);
			if (newWidth < 1)
				newWidth = 1;

			Pen retPen = new Pen(toScale.Color, newWidth);
			if (toScale.DashStyle != DashStyle.Solid)
			{
				retPen.DashStyle = toScale.DashStyle;
				retPen.DashPattern = toScale.DashPattern;
			}
			return retPen;
		}

		/// <summary>
		/// Although named scale, this divides the coordinates: a click at (200, 100) with zoom 2
		/// becomes (100, 50) in drawing space. Button, click count and wheel delta pass through
		/// unchanged.
		/// </summary>
		public static MouseEventArgs scale(MouseEventArgs toScale, float myScale)
		{
			return new MouseEventArgs(
				toScale.Button,
				toScale.Clicks,
				unscale(toScale.X, myScale),
				unscale(toScale.Y, myScale),
				toScale.Delta);
		}

		/// <summary>
		/// Uses the same dividing map for drag-and-drop positions; data, key state and both effects
		/// are copied as they are.
		/// </summary>
		public static DragEventArgs scale(DragEventArgs toScale, float myScale)
		{
			return new DragEventArgs(
				toScale.Data,
				toScale.KeyState,
				unscale(toScale.X, myScale),
				unscale(toScale.Y, myScale),
				toScale.AllowedEffect,
				toScale.Effect);
		}
	}
}
