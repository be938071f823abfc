using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface for association with class DrawingSurface.Drawing
	/// </summary>
	public interface IDrawing
	{
		/// <summary>
		/// Renders the drawing, using the layer updater to add extra paint operations to layers.
		/// </summary>
		void paint(Graphics g, Control control, PaintOptions paintOptions, ILayerUpdater layerUpdater);

		IDrawingGraphics getDrawingGraphics(Graphics g, Control control, PaintOptions paintOptions);

		Rectangle getBounds();

		Size getSize();

		/// <summary>
		/// Returns a shape under the point that passes the supplied checks.
		/// </summary>
		IShape findShape(int x, int y, params ApplicableShape[] checkers);

		IHandle findHandle(IShape shape, int x, int y);

		/// <summary>
		/// Finds a handle at the point, limited by its enabled state.
		/// </summary>
		IHandle findHandle(int x, int y, bool enabled);


		// Background
		bool UseDefaultBackgroundColor
		{
			get;
			set;
		}

		bool GradientOn
		{
			get;
			set;
		}

		Color BackgroundColor
		{
			get;
			set;
		}

		/// <summary>
		/// BackgroundColor2: the gradient's color
		/// </summary>
		Color BackgroundColor2
		{
			get;
			set;
		}

		LinearGradientMode GradientMode
		{
			get;
			set;
		}


		// Background image
		string BackgroundImagePath
		{
			get;
			set;
		}

		Image BackgroundImage
		{
			get;
		}
 
		BackImageMode BackgroundImageMode
		{
			get;
			set;
		}

		/// <summary>
		/// Transparency used when drawing the background image.
		/// </summary>
		Single BackgroundImageTransparency
		{
			get;
			set;
		}

		// Grid
		bool SnapToGrid
		{
			get;
			set;
		}

		bool ShowGrid
		{
			get;
			set;
		}

		Size GridSize
		{
			get;
			set;
		}

		Color GridColor
		{
			get;
			set;
		}

		GridStyle GridStyle
		{
			get;
			set;
		}

		void snapShapeToGrid(IShape shape);

		void snapShapesToGrid();

		/// <summary>
		/// Adjusts the point to align with the grid
		/// </summary>
		/// <param name="x">the x coordinate in the space of this drawing</param>
		/// <param name="y">the y coordinate in the space of this drawing</param>
		/// <returns>a new Point aligned with the grid, or the same point if the snap to grid is not enabled</returns>
		Point getNearestGridPoint(int x, int y);

		bool CompartmentAsLine
		{
			get;
			set;
		}

		bool ShowPageBorders
		{
			get;
			set;
		}

		/// <summary>
		/// Page size depends on the graphics because its resolution is needed.
		/// </summary>
		SizeF getPageSize(IDrawingGraphics g);

		/// <summary>
		/// Tells whether no shape occupies the area, optionally counting invisible shapes.
		/// </summary>
		bool isEmptyArea(Rectangle area, bool checkInvisible);

		ShapeStyle Style
		{
			get;
		}

		/// <summary>
		/// Makes sure the given shape is brought into view.
		/// </summary>
		void ensureShapeShown(IShape shape);

		void Dispose();
	}
}
