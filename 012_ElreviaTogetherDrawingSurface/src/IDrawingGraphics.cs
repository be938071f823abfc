/*
 * Declares a rendering adaptor whose members mirror the overload families of
 * System.Drawing.Graphics, so painting code can target an IDrawingGraphics rather than a Graphics.
 * Most operations come in integer and float forms, or Rectangle and RectangleF forms, like their
 * Graphics counterparts. It also adds members that Graphics lacks: point drawing, an XOR-named
 * family of draw and fill calls, and a save and restore pair for graphics state. Clip and measure
 * members work in whole units, while transforms take an explicit MatrixOrder.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface for an adaptor used for encapsulating intercepted rendering calls.
	/// It's used for changing selectively the background of the drawing or for
	/// replacing the graphics object/attributes/etc in use.
	/// Clients can create a new implementation for adding to the rendering strategy.
	/// Concrete implementations decide for example what background image to use
	/// (a scaled one) when forwarding the call to the real 'device'.
	/// </summary>
	public interface IDrawingGraphics
	{
		IDrawingGraphics Clone();

		int Mode
		{
			get;
		}

		/// <summary>
		/// Horizontal and vertical resolutions are reported separately, so code converting physical
		/// sizes to device units should use the value for the matching axis.
		/// </summary>
		float DpiX
		{
			get;
		}

		float DpiY
		{
			get;
		}

		/// <summary>
		/// System.Drawing.Graphics has no DrawPoint method, so these four overloads are an addition
		/// to the mirrored API rather than a pass-through.
		/// </summary>
		void DrawPoint(Pen pen, Point point);
		
		void DrawPoint(Pen pen, PointF point);

		void DrawPoint(Pen pen, int x, int y);

		void DrawPoint(Pen pen, float x, float y);
		
		void FillPolygon(Brush brush, Point[] pts);

		void FillPolygon(Brush brush, PointF[] pts);

		void DrawPolygon(Pen pen, Point[] pts);

		void DrawPolygon(Pen pen, PointF[] pts);

		void FillRectangle(Brush brush, Rectangle r);

		void FillRectangle(Brush brush, RectangleF r);

		void FillRectangle(Brush brush, int x, int y, int width, int height);

		void FillRectangle(Brush brush, float x, float y, float width, float height);

		void DrawRectangle(Pen pen, Rectangle r);

		void DrawRectangle(Pen pen, RectangleF r);

		void DrawRectangle(Pen pen, int x, int y, int width, int height);

		void DrawRectangle(Pen pen, float x, float y, float width, float height);

		void FillEllipse(Brush brush, Rectangle r);

		void FillEllipse(Brush brush, RectangleF r);

		void FillEllipse(Brush brush, int x, int y, int width, int height);

		void DrawEllipse(Pen pen, Rectangle r);

		void DrawEllipse(Pen pen, RectangleF r);

		void DrawEllipse(Pen pen, int x, int y, int width, int height);

		void DrawEllipse(Pen pen, float x, float y, float width, float height);

		void DrawArc(Pen pen, Rectangle r, float start, float sweep);

		void DrawArc(Pen pen, RectangleF r, float start, float sweep);

		void DrawArc(Pen pen, int x, int y, int width, int height, float start, float sweep);

		void DrawArc(Pen pen, float x, float y, float width, float height, float start, float sweep);

		void FillArc(Brush brush, Rectangle r, float start, float sweep);

		void FillArc(Brush brush, int x, int y, int width, int height, float start, float sweep);

		void FillArc(Brush brush, float x, float y, float width, float height, float start, float sweep);

		void DrawLines(Pen pen, Point[] pts);

		void DrawLines(Pen pen, PointF[] pts);

		void DrawLine(Pen pen, int x1, int y1, int x2, int y2);

		void DrawLine(Pen pen, float x1, float y1, float x2, float y2);

		void DrawPath(Pen pen, GraphicsPath path);

		void FillPath(Brush brush, GraphicsPath path);

		void DrawString(string str, Font font, Brush brush, float x, float y);

		void DrawString(string str, Font font, Brush brush, float x, float y, StringFormat stringFormat);

		void DrawString(string str, Font font, Brush brush, RectangleF bounds, StringFormat stringFormat);

		void DrawImage(Image img, float x, float y);

		void DrawImage(Image img, float x, float y, float w, float h);

		void DrawImage(Image img, float x, float y, float w, float h, ImageAttributes ia);

		void DrawXORRectangle(Pen pen, Rectangle r);

		void FillXORRectangle(Color color, Rectangle r);

		void DrawXORLine(Pen pen, Point p1, Point p2);

		void DrawXORLine(Pen pen, int x1, int y1, int x2, int y2);

		void DrawXOREllipse(Pen pen, Rectangle r);

		/// <summary>
		/// Unlike DrawArc, which takes start and sweep angles, this takes integer start and end
		/// points (sx, sy) and (ex, ey).
		/// </summary>
		void DrawXORArc(Pen pen, Rectangle r, int sx, int sy, int ex, int ey);

		void DrawXORPolygon(Pen pen, Point[] pts);

		void DrawCurve(Pen pen, Point[] pts, float tension);

		void DrawCurve(Pen pen, PointF[] pts, float tension);

		void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4);

		void DrawBezier(Pen pen, PointF p1, PointF p2, PointF p3, PointF p4);

		void DrawBeziers(Pen pen, PointF[] pts);

		/// <summary>
		/// Clipping works only with integer Rectangle values, and GetClip returns a Rectangle
		/// rather than a Region.
		/// </summary>
		void SetClip(Rectangle r);

		Rectangle GetClip();

		void IntersectClip(Rectangle r);

		/// <summary>
		/// Both overloads return an integer Size rather than the SizeF that Graphics.MeasureString
		/// returns, so callers get whole units.
		/// </summary>
		Size MeasureString(string str, Font font);

		Size MeasureString(string str, Font font, RectangleF bounds, StringFormat stringFormat);

		/// <summary>
		/// Each transform call takes an explicit MatrixOrder, so callers choose whether the change
		/// is applied before or after the current Transform.
		/// </summary>
		void RotateTransform(float angle, MatrixOrder order);

		void ResetTransform();

		void TranslateTransform(float dx, float dy, MatrixOrder order);

		void ScaleTransform(float dx, float dy, MatrixOrder order);

		Matrix Transform
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike Graphics.Save, SaveState returns no GraphicsState token, and RestoreState takes
		/// no argument.
		/// </summary>
		void SaveState();

		void RestoreState();
	}
}
