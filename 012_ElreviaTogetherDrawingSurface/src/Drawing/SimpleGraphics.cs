/*
 * Wraps a GDI+ Graphics object so that shapes draw through the IDrawingGraphics interface, and
 * forces the page unit to pixels. Most drawing, clipping, measuring and transform methods pass
 * straight through to the wrapped Graphics, and the Graphics transform applies to them. The Zoom
 * value is not applied by those methods. It is used only by the XOR methods, which scale their
 * coordinates through ZoomHelper, add the transform's translation by hand and then call
 * Win32Drawing. SaveState and RestoreState share a single saved-state slot, and Clone builds a new
 * wrapper on a fresh Graphics from the same control.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Drawing {
	/// <summary>
	/// A wrapper class for the GDI+ Graphics class. 
	/// <p>
	/// As an example of usage, this class could facilitate drawing to
	/// different output devices (e.g., printer and view) using
	/// the same exact methods. For example, shapes need not be aware of graphics
	/// scaling for different DPIs. A zoom percentage could be maintained by
	/// this class and automatically set.
	/// </p>
	/// </summary>
    
	public class SimpleGraphics : IDrawingGraphics
    {
		/// <summary>
		/// Side length of the tiny rectangle that DrawPoint draws to mark a point. The int and
		/// float DrawPoint overloads write the same 0.3f as a literal instead of using this
		/// constant.
		/// </summary>
		protected const float pointSz = 0.3f;	

		public SimpleGraphics(Graphics g, Control control) {
			myGraphics = g;
            // Every coordinate passed to this wrapper is read as pixels, whatever page unit the
            // caller's Graphics had before.
            myGraphics.PageUnit = GraphicsUnit.Pixel;
			myControl = control;
		}

		public SimpleGraphics(Graphics g, Control control, bool useVisibleClip) 
            : this(g, control)
        {
            // When false, GetClip reports ClipBounds instead of VisibleClipBounds; the
            // two-argument constructor keeps the default of true.
            myUseVisible = useVisibleClip;
		}

		public SimpleGraphics(Graphics g, Control control, int paintMode, bool useVisibleClip) 
            : this(g, control, useVisibleClip)
        {
			// The only place the paint mode is set; wrappers built by the other constructors
			// report 0 from Mode.
			myPaintMode = paintMode;
		}
		#region Proporties
		public float LineZoom
        {
			get { return Zoom; }
		}

		/// <summary>
		/// Only the XOR methods and Clone read this scale; the ordinary drawing calls ignore it and
		/// rely on the Graphics transform instead.
		/// </summary>
		public float Zoom
        {
			get {
				return myScale;
			}
			set {
				myScale = value;
			}
		}

		public int Mode
        {
			get {
				return myPaintMode;
			}
		}
		
		protected Graphics Graphics {
			get {
					return myGraphics;
			}
			set {
				myGraphics = value;
			}
		}

		public float DpiX	{
			get { 
				return myGraphics.DpiX; 
			}
		}

		public float DpiY {
			get { 
				return myGraphics.DpiY; 
			}
		}
		#endregion Proporties

		#region Points Drawing 
		public void DrawPoint(Pen pen, int x, int y)
        {
			// A pen-outlined rectangle of 0.3 by 0.3 pixels, so the visible size of the point
			// comes mostly from the pen width.
			myGraphics.DrawRectangle(pen, x, y, 0.3f, 0.3f);
		}

		public void DrawPoint(Pen pen, float x, float y)
        {
			myGraphics.DrawRectangle(pen, x, y, 0.3f, 0.3f);
		}

		public void DrawPoint(Pen pen, Point point)
        {
			myGraphics.DrawRectangle(
                pen, 
                point.X, 
                point.Y,
				pointSz, 
                pointSz);
		}

		public void DrawPoint(Pen pen, PointF point)
        {
			myGraphics.DrawRectangle(
                pen, 
                point.X, 
                point.Y, 
				pointSz,
                pointSz);
		}
		#endregion Points Drawing

		#region Polygon drawing
		public void FillPolygon(Brush brush, Point[] pts) {
			myGraphics.FillPolygon(brush, pts);
		}
		
		public void FillPolygon(Brush brush, PointF[] pts) {
			myGraphics.FillPolygon(brush, pts);
		}

		public void DrawPolygon(Pen pen, Point[] pts) {
			myGraphics.DrawPolygon(pen, pts);
		}

		public void DrawPolygon(Pen pen, PointF[] pts) {
			myGraphics.DrawPolygon(pen, pts);
		}
		#endregion Polygon Drawing

		#region Rectangle Drawing
		public void FillRectangle(Brush brush, Rectangle r) {
			myGraphics.FillRectangle(brush, r);
		}
		
		public void FillRectangle(Brush brush, RectangleF r) {
			myGraphics.FillRectangle(brush, r);
		}
		
		public void FillRectangle(Brush brush, int x, int y, 
                       int width, int height) {
			myGraphics.FillRectangle(brush, x, y, width, height);
		}
		
		public void FillRectangle(Brush brush, float x, float y, 
                       float width, float height) {
			myGraphics.FillRectangle(brush, x, y, width, height);
		}

		public void DrawRectangle(Pen pen, Rectangle r) {
			myGraphics.DrawRectangle(pen, r);
		}

		public void DrawRectangle(Pen pen, RectangleF r) {
			// Passes the float rectangle to GDI+ as its four separate components.
			myGraphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
		}

		public void DrawRectangle(Pen pen, int x, int y, 
                           int width, int height) {
			myGraphics.DrawRectangle(pen, x, y, width, height);
		}

		public void DrawRectangle(Pen pen, float x, float y, 
                           float width, float height) {
			myGraphics.DrawRectangle(pen, x, y, width, height);
		}
		#endregion Rectangle Drawing

		#region Ellipse Drawing
		public void FillEllipse(Brush brush, Rectangle r) {
			myGraphics.FillEllipse(brush, r);
		}

		public void FillEllipse(Brush brush, RectangleF r) {
			myGraphics.FillEllipse(brush, r);
		}

		public void FillEllipse(Brush brush, 
                         int x, int y, int width, int height) {
			myGraphics.FillEllipse(brush, x, y, width, height);
		}

		public void DrawEllipse(Pen pen, Rectangle r) {
			myGraphics.DrawEllipse(pen, r);
		}
		
		public void DrawEllipse(Pen pen, RectangleF r) {
			myGraphics.DrawEllipse(pen, r);
		}
		
		public void DrawEllipse(Pen pen, int x, int y, 
                         int width, int height) {
			myGraphics.DrawEllipse(pen, x, y, width, height);
		}

		public void DrawEllipse(Pen pen, float x, float y, 
                         float width, float height) {
			myGraphics.DrawEllipse(pen, x, y, width, height);
		}
		#endregion Ellipse drawing

		#region Arc drawing
		public void DrawArc(Pen pen, Rectangle r, 
                     float start, float sweep) {
			myGraphics.DrawArc(
                pen, r, start, sweep);
		}

		public void DrawArc(Pen pen, RectangleF r, 
                     float start, float sweep) {
			myGraphics.DrawArc(
                pen, r, start, sweep);
		}
		
		public void DrawArc(Pen pen, float x, float y, float width, 
                     float height, float start, float sweep) {
			myGraphics.DrawArc(pen, x, y, width, height, start, sweep);
		}
		
		public void FillArc(Brush brush, Rectangle r, 
                     float start, float sweep) {
			// FillPie fills the wedge bounded by the arc and the two radii to the ellipse centre,
			// not just a segment.
			myGraphics.FillPie(brush, r, start, sweep);
		}

		public void DrawArc(Pen pen, int x, int y, int width, 
                     int height, float start, float sweep) {
			myGraphics.DrawArc(
                pen, 
                x, 
                y, 
				width, 
                height,
				start, 
                sweep);
		}
		
		public void FillArc(Brush brush, float x, float y, float width, 
                     float height, float start, float sweep) {
			myGraphics.FillPie(
                brush, 
                x, 
                y, 
				width, 
                height,
				start, 
                sweep);
		}

		public void FillArc(Brush brush, int x, int y, int width, 
                     int height, float start, float sweep) {
			myGraphics.FillPie(
                brush, 
                x, 
                y,
                width, 
                height,
				start, 
                sweep);
		}
		#endregion Arc drawing

		#region Line Drawing
		public void DrawLines(Pen pen, Point[] pts) {
			myGraphics.DrawLines(pen, pts);
		}

		public void DrawLines(Pen pen, PointF[] pts) {
			myGraphics.DrawLines(pen, pts);
		}

		public void DrawLine(Pen pen, int x1, int y1, int x2, int y2) {
			myGraphics.DrawLine(pen, x1, y1, x2, y2);
		}

		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2) {
			myGraphics.DrawLine(pen, x1, y1, x2, y2);
		}
		#endregion Line drawing

		#region Bezier Drawing
		public void DrawCurve(Pen pen, Point[] pts, float tension) {
			myGraphics.DrawCurve(pen, pts, tension);
		}

		public void DrawCurve(Pen pen, PointF[] pts, float tension) {
			myGraphics.DrawCurve(pen, pts, tension);
		}

		public void DrawBezier(Pen pen, Point p1, Point p2, Point p3, 
                      Point p4) {
			myGraphics.DrawBezier(pen, p1, p2, p3, p4);
		}

		public void DrawBezier(Pen pen, PointF p1, PointF p2, PointF p3, 
                      PointF p4) {
			myGraphics.DrawBezier(pen, p1, p2, p3, p4);
		}

		public void DrawBeziers(Pen pen, PointF[] pts) {
			myGraphics.DrawBeziers(pen, pts);
		}
		#endregion Bezier Drawing

		public void DrawPath(Pen pen, GraphicsPath path) {
			// An empty path is skipped, so nothing is sent to GDI+ when the path has no points.
			if (path.PointCount > 0)
				myGraphics.DrawPath(pen, path);
		}

		public void FillPath(Brush brush, GraphicsPath path) {
			if (path.PointCount > 0)
				myGraphics.FillPath(brush, path);
		}
		
		public void DrawString(string str, Font font, Brush brush,
			float x, float y) {
			myGraphics.DrawString(str, font, brush, x, y);
		}

		public void DrawString(string str, Font font, Brush brush,
			float x, float y, StringFormat sf) {
			myGraphics.DrawString(str, font, brush, x, y, sf);
		}

		public void DrawString (string str, Font font, Brush brush,
			RectangleF bounds, StringFormat stringFormat){
			myGraphics.DrawString(str, font, brush, bounds, stringFormat);
		}

		public void DrawImage(Image image, float x, float y) {
			// Passing image.Width and image.Height fixes the drawn size at the image's pixel
			// dimensions, instead of a size derived from the image's resolution.
			myGraphics.DrawImage(image, x, y, image.Width, image.Height);
		}

		public void DrawImage(Image image, float x, float y, 
                       float w, float h) {
			myGraphics.DrawImage(image, x, y, w, h);
		}
		
		public void DrawImage(Image image, float x, float y, 
                       float w, float h, ImageAttributes ia) { 
			// The destination rectangle truncates x, y, w and h to whole pixels, while the source
			// rectangle covers the whole image, so the image is scaled to the truncated size.
			myGraphics.DrawImage(
                image, 
                new Rectangle((int) x, (int) y, (int) w, (int) h), 
				0f, 0f, image.Width, image.Height, 
                GraphicsUnit.Pixel,
                ia);
		}

		#region XOR Drawing
		public void DrawXORRectangle(Pen pen, Rectangle rect) {
			// The XOR path does not go through the Graphics transform. The rectangle is first
			// scaled with Zoom, then only the translation part of the transform is added, so any
			// rotation or scaling in the transform is not applied. The offsets are cast to int,
			// which truncates toward zero: an OffsetX of 15.8 gives 15, and one of -3.7 gives -3.
			Rectangle r = ZoomHelper.roundScale(rect, Zoom);
			int offsetX = (int)  myGraphics.Transform.OffsetX;
			int offsetY = (int)  myGraphics.Transform.OffsetY;
			r.Offset(offsetX, offsetY);
			// Win32Drawing is given the left, top, right and bottom edges rather than a width and
			// height; a rectangle at (10,20) of size 30x40 becomes 10, 20, 40, 60.
			Win32Drawing.Rectangle (
				pen, 
				myGraphics, 
				r.Left, 
				r.Top, 
				r.Right, 
				r.Bottom);
		}

		public void DrawXOREllipse(Pen pen, Rectangle rect) {
			Rectangle r = ZoomHelper.roundScale(rect, Zoom);
			int offsetX = (int)  myGraphics.Transform.OffsetX;
			int offsetY = (int)  myGraphics.Transform.OffsetY;
			r.Offset(offsetX, offsetY);
			Win32Drawing.Ellipse (
				pen, 
				myGraphics, 
				r.Left, 
				r.Top, 
				r.Right, 
				r.Bottom);
		}

		/// <summary>
		/// The start and end points sx, sy, ex, ey are scaled and shifted like the bounding
		/// rectangle.
		/// </summary>
		public void DrawXORArc(Pen pen, Rectangle rect, 
                        int sx, int sy, int ex, int ey) {
			// The arc's start and end points are scaled with the same Zoom as the bounding
			// rectangle, and get the same offset added by hand because they are not part of r.
			Rectangle r= ZoomHelper.roundScale(rect, Zoom);
			Point ps = ZoomHelper.roundScale(new Point(sx, sy), Zoom);
			Point pe = ZoomHelper.roundScale(new Point(ex, ey), Zoom);
			int offsetX = (int)  myGraphics.Transform.OffsetX;
			int offsetY = (int)  myGraphics.Transform.OffsetY;
			r.Offset(offsetX, offsetY);
			Win32Drawing.Arc (
				pen, 
				myGraphics, 
				r.Left, 
				r.Top, 
				r.Right, 
				r.Bottom, 
				ps.X + offsetX, 
				ps.Y + offsetY, 
				pe.X + offsetX, 
				pe.Y + offsetY);
		}

		public void FillXORRectangle (Color color, Rectangle rect) {
			Rectangle r = ZoomHelper.roundScale(rect, Zoom);
			int offsetX = (int) myGraphics.Transform.OffsetX;
			int offsetY = (int) myGraphics.Transform.OffsetY;
			r.Offset (offsetX, offsetY);
			Win32Drawing.FillRectangle(
				color, 
				myGraphics, 
				r.Left, r.Top, 
				r.Right, 
				r.Bottom);
		}

		/// <summary>
		/// The endpoints are scaled separately and then shifted by the truncated transform
		/// translation, in the same way as the XOR rectangles.
		/// </summary>
		public void DrawXORLine(Pen pen, Point pt1, Point pt2) {
			Point p1 = ZoomHelper.roundScale(pt1, Zoom);
			Point p2 = ZoomHelper.roundScale(pt2, Zoom);
			int offsetX = (int) myGraphics.Transform.OffsetX;
			int offsetY = (int) myGraphics.Transform.OffsetY;
			Win32Drawing.Line(
				pen, 
				myGraphics, 
				p1.X + offsetX, 
				p1.Y + offsetY, 
				p2.X + offsetX, 
				p2.Y + offsetY);
		}
		#endregion XOR Drawing

		public void DrawXORLine(Pen pen, int x1, int y1, int x2, int y2){
			DrawXORLine(pen, new Point(x1,y1), new Point(x2,y2));
		}

		/// <summary>
		/// Each vertex is scaled with myScale, the same value Zoom returns, and shifted into a new
		/// array, so the caller's array is left unchanged.
		/// </summary>
		public void DrawXORPolygon(Pen pen, Point[] pts) {
			int offsetX = (int) myGraphics.Transform.OffsetX;
			int offsetY = (int) myGraphics.Transform.OffsetY;
			Point[] pp = new Point[pts.Length];
			for (int i=0;i<pp.Length;i++) {
				Point p = ZoomHelper.roundScale(pts[i], myScale);
				pp[i] = new Point(p.X + offsetX, p.Y + offsetY);
			}
			Win32Drawing.Polygon(pen, myGraphics, pp);
		}
		
		public void SetClip(Rectangle r) {
			myGraphics.SetClip(r);
		}
		
		/// <summary>
		/// The float clip bounds are rounded to the nearest whole pixels. The visible clip is used
		/// unless the wrapper was built with useVisibleClip set to false.
		/// </summary>
		public Rectangle GetClip() {
			if(!myUseVisible)
				return Rectangle.Round(myGraphics.ClipBounds);
			return Rectangle.Round(myGraphics.VisibleClipBounds);
		}

		public void IntersectClip(Rectangle r) {
			myGraphics.IntersectClip(r);
		}
		
		public Size MeasureString(string str, Font font) {
			// SizeF.ToSize truncates, so a measured size of 12.7 by 8.9 is reported as 12 by 8.
			return myGraphics.MeasureString(str, font).ToSize();
		}
		
		public Size MeasureString(string str, Font font, RectangleF bounds, 
			StringFormat stringFormat) {
			return myGraphics.MeasureString(str, font, bounds.Size, 
				stringFormat).ToSize();
		}
		
		public void RotateTransform(float angle, MatrixOrder order) { 
			myGraphics.RotateTransform(angle, order);
		}
		
		public void ResetTransform() {
			myGraphics.ResetTransform();
		}
		
		public void TranslateTransform(float dx, float dy, MatrixOrder order) {
			myGraphics.TranslateTransform(dx, dy, order);
		}
		
		public void ScaleTransform(float dx, float dy, MatrixOrder order) {
			myGraphics.ScaleTransform(dx, dy, order);
		}
		
		/// <summary>
		/// Graphics.Transform returns a copy of the matrix, so changing the returned matrix has no
		/// effect until it is assigned back through the setter.
		/// </summary>
		public Matrix Transform {
			get { 
				return myGraphics.Transform; 
			}
			set { 
				myGraphics.Transform = value; 
			}
		}

		public void SaveState() {
			// There is a single slot: a second SaveState overwrites the first saved state instead
			// of nesting.
			myState = myGraphics.Save();
		}

		public void RestoreState() {
			// The saved state is cleared after restoring, so calling RestoreState again, or
			// without any save, does nothing.
			if(myState != null) {
				myGraphics.Restore(myState);
				myState = null;
			}
		}

		public IDrawingGraphics Clone() {
			// A clone can be made only when a control was given; without one this returns null.
			// The new Graphics gets the same transform, paint mode, clip-reporting flag and zoom,
			// and its constructor sets the page unit to pixels again.
			if(myControl != null) {
				Graphics g = myControl.CreateGraphics();
				GraphicsState state = myGraphics.Save();
				g.Restore(state);
				g.Transform = myGraphics.Transform;
				return new SimpleGraphics(g,
									myControl,
									myPaintMode,
									myUseVisible){
									Zoom=myScale
								};
			}else
				return null;
		} 

		#region Declarations
		private Graphics myGraphics;
		private int myPaintMode;
		private GraphicsState myState;
		private Control myControl;
		private bool myUseVisible = true;
		private float myScale = 1.0f;
		#endregion Declarations
	} // class

} // namespace
