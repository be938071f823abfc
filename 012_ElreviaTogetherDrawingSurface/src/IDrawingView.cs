using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface for DrawingView class
	/// </summary>
	public interface IDrawingView
	{
		// Repainting
		void repaintAll();

		void repaintImmediately();

		IDrawing CurrentDrawing
		{
			get;
		}

		ILayerUpdater LayerUpdater
		{
			get;
		}

		IDrawingGraphics getViewGraphics();

		/// <summary>
		/// Origin of the view graphics, used to map view points onto the drawing.
		/// </summary>
		Point getGraphicsOrigin();

		/// <summary>
		/// Multiplier between drawing and view coordinates, as used by ZoomHelper.
		/// </summary>
		float ZoomFactor
		{
			get;
			set;
		}

		// View's control location and size
		Point DrawingLocation{
			get;
		}

		Size DrawingSize{
			get;
		}

		Rectangle DrawingBounds{
			get;
		}

		// Cursor manipulation
		Cursor Cursor
		{
			get;
			set;
		}

		bool requestFocus();

		// View related size
		Size ControlSize{
			get;
		}

		Rectangle ControlBounds{
			get;
		}

		Rectangle ControlVisibleBounds
		{
			get;
		}

		/// <summary>
		/// The (additional) translation between user-space and the created BufferedGraphics object used
		/// for rendering.
		/// </summary>
		Point DrawingOffset
		{
			get;
			set;
		}

		/// <summary>
		/// Lower and upper limits for DrawingOffset while scrolling.
		/// </summary>
		Point MinimumOffset
		{
			get;
		}

		Point MaximumOffset
		{
			get;
		}

		// Methods
		void scrollToShape(IShape shape, bool inCenter);

		/// <summary>
		/// Shows a control, such as an in-place editor, on top of the view.
		/// </summary>
		void showExternalControl(Control exControl);

		void disposeExternalControl(Control exControl);

		Control FocusedExternalControl
		{
			get;
		}

		void zoomIn();

		void zoomOut();

		void setActualSize();

		void fitInWindow();

		/// <summary>
		/// Location of the most recent click.
		/// </summary>
		Point LastClick
		{
			get;
		}

		Control Control
		{
			get;
		}
	}
}
