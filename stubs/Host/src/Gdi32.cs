// Stand-in for the host platform's gdi32 pen and line functions under Mono: the native stand-in
// (stubs/Gdi32/gdi32.c, libgdi32.so) hands each call here. A device context is the Graphics Mono's
// GetHdc hands out, so the figures are drawn through Graphics.FromHdc with the selected pen or brush.
// GDI+ has no raster operations: a figure asked for in an XOR mode is drawn as a plain stroke, and stays
// until the view paints again. On Windows the real gdi32 answers and nothing is registered.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.Host
{
    internal static class Gdi32
    {
        private delegate IntPtr Dispatcher(int op, IntPtr hdc, IntPtr obj, IntPtr values);

        private class Tool
        {
            public bool IsBrush;
            public DashStyle Dash;
            public int Width;
            public Color Color;
        }

        private class Context
        {
            public Tool Selected;
            public Point Position;
        }

        [DllImport("libgdi32.so")]
        private static extern void gdi32_standin_register(Dispatcher dispatcher);

        // Kept so the native side's pointer to it stays valid.
        private static Dispatcher dispatcher;
        private static readonly Dictionary<IntPtr, Tool> tools = new Dictionary<IntPtr, Tool>();
        private static readonly Dictionary<IntPtr, Context> contexts = new Dictionary<IntPtr, Context>();
        private static int nextTool = 1;

        public static void Register()
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return;
            try
            {
                dispatcher = Dispatch;
                gdi32_standin_register(dispatcher);
            }
            catch (DllNotFoundException e)
            {
                Console.Error.WriteLine("gdi32 stand-in: " + e.Message);
            }
        }

        private static Context Of(IntPtr hdc)
        {
            Context context;
            if (!contexts.TryGetValue(hdc, out context))
                contexts[hdc] = context = new Context();
            return context;
        }

        /// <summary>A COLORREF (0x00BBGGRR) as a colour.</summary>
        private static Color ColorOf(int colorref)
        {
            return Color.FromArgb(colorref & 0xFF, (colorref >> 8) & 0xFF, (colorref >> 16) & 0xFF);
        }

        private static IntPtr Add(Tool tool)
        {
            IntPtr handle = new IntPtr(nextTool++);
            tools[handle] = tool;
            return handle;
        }

        private static void Draw(IntPtr hdc, Action<Graphics, Pen, Brush> figure)
        {
            Tool tool = Of(hdc).Selected ?? new Tool { Color = Color.Black, Width = 1 };
            using (Graphics g = Graphics.FromHdc(hdc))
            using (Pen pen = new Pen(tool.Color, Math.Max(1, tool.Width)))
            using (Brush brush = new SolidBrush(tool.Color))
            {
                pen.DashStyle = tool.Dash;
                figure(g, tool.IsBrush ? null : pen, tool.IsBrush ? brush : null);
            }
        }

        private static IntPtr Dispatch(int op, IntPtr hdc, IntPtr obj, IntPtr values)
        {
            int[] v = new int[8];
            if (values != IntPtr.Zero)
                Marshal.Copy(values, v, 0, op == 9 ? 8 : op == 7 || op == 8 ? 4 : op == 5 ? 3 : op == 3 || op == 4 ? 2 : 1);
            try
            {
                switch (op)
                {
                    case 0: // SelectObject: returns the object selected before
                        Context context = Of(hdc);
                        IntPtr previous = IntPtr.Zero;
                        foreach (KeyValuePair<IntPtr, Tool> entry in tools)
                            if (entry.Value == context.Selected)
                                previous = entry.Key;
                        Tool tool;
                        context.Selected = tools.TryGetValue(obj, out tool) ? tool : null;
                        return previous;
                    case 1: // DeleteObject: the context of a deleted pen forgets it
                        Tool deleted;
                        if (!tools.TryGetValue(obj, out deleted))
                            return IntPtr.Zero;
                        tools.Remove(obj);
                        foreach (Context c in contexts.Values)
                            if (c.Selected == deleted)
                                c.Selected = null;
                        return new IntPtr(1);
                    case 2: // SetROP2: kept as GDI+ draws every stroke plainly; the previous mode is not tracked
                        return new IntPtr(1);
                    case 3: // MoveToEx
                        Of(hdc).Position = new Point(v[0], v[1]);
                        return new IntPtr(1);
                    case 4: // LineTo
                        Point from = Of(hdc).Position;
                        Draw(hdc, (g, pen, brush) => g.DrawLine(pen ?? Pens.Black, from, new Point(v[0], v[1])));
                        Of(hdc).Position = new Point(v[0], v[1]);
                        return new IntPtr(1);
                    case 5: // CreatePen(style, width, colour): PS_SOLID 0, PS_DASH 1
                        return Add(new Tool { Dash = v[0] == 1 ? DashStyle.Dash : DashStyle.Solid, Width = v[1], Color = ColorOf(v[2]) });
                    case 6: // CreateSolidBrush(colour)
                        return Add(new Tool { IsBrush = true, Color = ColorOf(v[0]) });
                    case 7: // Rectangle: a brush fills it, a pen outlines it
                        Rectangle r = Rectangle.FromLTRB(v[0], v[1], v[2], v[3]);
                        Draw(hdc, (g, pen, brush) => { if (brush != null) g.FillRectangle(brush, r); else g.DrawRectangle(pen, r); });
                        return new IntPtr(1);
                    case 8: // Ellipse
                        Rectangle e = Rectangle.FromLTRB(v[0], v[1], v[2], v[3]);
                        Draw(hdc, (g, pen, brush) => { if (brush != null) g.FillEllipse(brush, e); else g.DrawEllipse(pen, e); });
                        return new IntPtr(1);
                    case 9: // Arc: counterclockwise from the start radial to the end radial
                        Rectangle a = Rectangle.FromLTRB(v[0], v[1], v[2], v[3]);
                        if (a.Width <= 0 || a.Height <= 0)
                            return IntPtr.Zero;
                        float cx = a.X + a.Width / 2f, cy = a.Y + a.Height / 2f;
                        double start = Math.Atan2(v[5] - cy, v[4] - cx) * 180 / Math.PI;
                        double end = Math.Atan2(v[7] - cy, v[6] - cx) * 180 / Math.PI;
                        double sweep = start - end;
                        if (sweep <= 0)
                            sweep += 360;
                        Draw(hdc, (g, pen, brush) => g.DrawArc(pen ?? Pens.Black, a, (float)start, (float)-sweep));
                        return new IntPtr(1);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("gdi32 stand-in: " + ex.Message);
            }
            return IntPtr.Zero;
        }
    }
}
