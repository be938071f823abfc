/*
 * Draws outlines and fills straight through GDI on a Graphics' device context, using the raster
 * mode held in xorPaint. Each drawing method follows one sequence: get the HDC, create a GDI pen
 * or brush from the managed colour, width and style, select it, set the mode, draw, reselect the
 * previous object, delete the created one and release the HDC. The static constructor builds a
 * hidden Control once to supply a shared graphics wrapper and its DPI.
 */
using System;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface.Drawing;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class Win32Drawing
	{

		private static float dpiX;
		private static float dpiY;

		public static float DpiX { get { return dpiX; } }
		public static float DpiY { get { return dpiY; } }

		private static IDrawingGraphics g;
		public static IDrawingGraphics Graphics { get { return g; } }

		/// <summary>
		/// Runs once, before any static member is used. DpiX and DpiY are copied from this graphics
		/// object.
		/// </summary>
		static Win32Drawing()
		{
			Control control = new Control();
			g = new SimpleGraphics(control.CreateGraphics(), control);

			dpiX = g.DpiX;
			dpiY = g.DpiY;
		}

		[DllImport("gdi32.dll", ExactSpelling=true)]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", ExactSpelling=true)]
		public static extern IntPtr DeleteObject(IntPtr hObject);

		private static int xorPaint = 10;

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern int SetROP2(IntPtr hdc, int fnDrawMode);

		public enum Bool
		{
			False = 0,
			True = 1,
		}

		/// <summary>
		/// Passed to CreatePen as its style. DashStyle.Solid maps to solidPen, and every other dash
		/// style maps to dashPen.
		/// </summary>
		public static int dashPen = 1;
		public static int solidPen = 0;

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern Bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lastPoint);

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern Bool LineTo(IntPtr hdc, int x, int y);

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern IntPtr CreatePen(int type, int width, int color);

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern IntPtr CreateSolidBrush(int color);

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern Bool Rectangle(IntPtr hdc, int x1, int y1, int x2, int y2);

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern Bool Ellipse(IntPtr hdc, int x1, int y1, int x2, int y2);

		[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
		public static extern Bool Arc(IntPtr hdc, int x1, int y1, int x2, int y2, int xs, int ys, int xe, int ye);

		public static void Rectangle(System.Drawing.Pen pen, System.Drawing.Graphics g,
			int left, int top, int right, int bottom)
		{
			int ps = pen.DashStyle == DashStyle.Solid ? Win32Drawing.solidPen : Win32Drawing.dashPen;
			// Between GetHdc and ReleaseHdc the Graphics must not be used for managed drawing. The
			// pen width is truncated to an int, so 1.5 becomes 1.
			IntPtr hdc = g.GetHdc();
			IntPtr pn = CreatePen(ps, (int)pen.Width, Win32Drawing.ConvertColor(pen.Color));
			IntPtr oldPen = SelectObject(hdc, pn);
			SetROP2(hdc, Win32Drawing.xorPaint);
			Rectangle(hdc, left, top, right, bottom);
			// The old pen is reselected before DeleteObject because GDI does not free an object
			// that is still selected into a DC.
			SelectObject(hdc, oldPen);
			DeleteObject(pn);
			g.ReleaseHdc(hdc);
		}

		public static void Ellipse(System.Drawing.Pen pen, System.Drawing.Graphics g,
			int left, int top, int right, int bottom)
		{
			int ps = pen.DashStyle == DashStyle.Solid ? Win32Drawing.solidPen : Win32Drawing.dashPen;
			IntPtr hdc = g.GetHdc();
			IntPtr pn = CreatePen(ps, (int)pen.Width, Win32Drawing.ConvertColor(pen.Color));
			IntPtr oldPen = SelectObject(hdc, pn);
			SetROP2(hdc, Win32Drawing.xorPaint);
			Ellipse(hdc, left, top, right, bottom);
			SelectObject(hdc, oldPen);
			DeleteObject(pn);
			g.ReleaseHdc(hdc);
		}

		public static void Arc(System.Drawing.Pen pen, System.Drawing.Graphics g,
			int left, int top, int right, int bottom, int sx, int sy, int ex, int ey)
		{
			int ps = pen.DashStyle == DashStyle.Solid ? Win32Drawing.solidPen : Win32Drawing.dashPen;
			IntPtr hdc = g.GetHdc();
			IntPtr pn = CreatePen(ps, (int)pen.Width, Win32Drawing.ConvertColor(pen.Color));
			IntPtr oldPen = SelectObject(hdc, pn);
			SetROP2(hdc, Win32Drawing.xorPaint);
			Arc(hdc, left, top, right, bottom, sx, sy, ex, ey);
			SelectObject(hdc, oldPen);
			DeleteObject(pn);
			g.ReleaseHdc(hdc);
		}

		public static void FillRectangle(System.Drawing.Color color, System.Drawing.Graphics g,
			int left, int top, int right, int bottom)
		{
			IntPtr hdc = g.GetHdc();
			// A brush is selected here instead of a pen, so the rectangle is filled with this
			// colour and outlined with whatever pen the DC already holds.
			IntPtr pen = CreateSolidBrush(ConvertColor(color));
			IntPtr oldBrush = SelectObject(hdc, pen);
			SetROP2(hdc, Win32Drawing.xorPaint);
			Rectangle(hdc, left, top, right, bottom);
			SelectObject(hdc, oldBrush);
			DeleteObject(pen);
			g.ReleaseHdc(hdc);
		}

		public static void Line(System.Drawing.Pen pen, System.Drawing.Graphics g, int x1, int y1, int x2, int y2)
		{
			int ps = pen.DashStyle == DashStyle.Solid ? Win32Drawing.solidPen : Win32Drawing.dashPen;
			IntPtr hdc = g.GetHdc();
			IntPtr pn = CreatePen(ps, (int)pen.Width, Win32Drawing.ConvertColor(pen.Color));
			IntPtr oldPen = SelectObject(hdc, pn);
			SetROP2(hdc, Win32Drawing.xorPaint);
			// A zero pointer means MoveToEx does not report the previous position.
			IntPtr lastPoint = System.IntPtr.Zero;
			MoveToEx(hdc, x1, y1, lastPoint);
			LineTo(hdc, x2, y2);
			SelectObject(hdc, oldPen);
			DeleteObject(pn);
			g.ReleaseHdc(hdc);
		}

		public static void Polygon(System.Drawing.Pen pen, System.Drawing.Graphics g, System.Drawing.Point[] pts)
		{
			int ps = pen.DashStyle == DashStyle.Solid ? Win32Drawing.solidPen : Win32Drawing.dashPen;
			IntPtr hdc = g.GetHdc();
			IntPtr pn = CreatePen(ps, (int)pen.Width, Win32Drawing.ConvertColor(pen.Color));
			IntPtr oldPen = SelectObject(hdc, pn);
			SetROP2(hdc, Win32Drawing.xorPaint);
			// Draws an open polyline through pts in order. The outline closes only if the last
			// point repeats the first, and an empty array throws here.
			MoveToEx(hdc, pts[0].X, pts[0].Y, IntPtr.Zero);
			for (int i = 1; i < pts.Length; i++)
			{
				LineTo(hdc, pts[i].X, pts[i].Y);
			}
			SelectObject(hdc, oldPen);
			DeleteObject(pn);
			g.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Packs R, G and B with the alpha byte cleared through ToArgb; for example, (255,128,0)
		/// becomes 0x00FF8000.
		/// </summary>
		public static int ConvertColor(System.Drawing.Color clr)
		{
			return System.Drawing.Color.FromArgb(0, (int)clr.R, (int)clr.G, (int)clr.B).ToArgb();
		}
	}
}
