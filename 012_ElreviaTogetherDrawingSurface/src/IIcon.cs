using System.Drawing;

namespace Elrevia.Together.DrawingSurface
{
	/**
	 * Strategy for an icon displayed within a shape.
	 * Could be stored in the shape instead of the ShapeStyle.
	 * (stored in the shape to have different instances for different side-by-side displayed shapes).
	 */
	public interface IIcon
	{
		void paint(IDrawingGraphics g, Rectangle shapeBounds);

		RectangleF getBounds(Rectangle shapeBounds);

		/// <summary>
		/// Location relative to the shape bounds; set it or AbsLocation.
		/// </summary>
		PointF RelLocation
		{
			set;
		}

		PointF AbsLocation
		{
			set;
		}

		/// <summary>
		/// Anchor is a plain integer whose meaning is set by the implementation.
		/// </summary>
		int Anchor
		{
			set;
		}

		SizeF Size
		{
			get;
		}
	}
}
