/*
 * Process-wide cache that hands out one Font or Pen for each combination of parameters. Each
 * object is created on its first request through the lazily built Instance. Because these objects
 * are shared, disposing or changing one that was returned affects every other caller that gets it.
 */
using System.Drawing;
using System.Collections;
using System.Text;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DrawingSurface.Util 
{
	internal class DrawingObjectPool 
	{
		private static DrawingObjectPool myInstance;
		
		public static DrawingObjectPool Instance 
		{
			get 
			{
				if (myInstance == null)
					myInstance = new DrawingObjectPool();
				return myInstance;
			}
		}
		
		private Hashtable myFontPool = new Hashtable();
		private Hashtable myPenPool = new Hashtable();
		
		public DrawingObjectPool() {
		}
		
		public Font getFont(string fontName, float fontSizePx, FontStyle fontStyle) 
		{
			StringBuilder strB = new StringBuilder(fontName);
			// The key concatenates name, size and style text, so "Arial", 12 and Bold give
			// "Arial12Bold".
			strB.Append(fontSizePx.ToString()).Append(fontStyle.ToString());
			string key = strB.ToString();
			
			Font font = (Font)myFontPool[key];
			if (font == null) 
			{
				font = new Font(fontName, fontSizePx, fontStyle, GraphicsUnit.Pixel);
				myFontPool[key] = font;
			}
			return font;
		}
		
		public Pen getPen(Color fore, float lineWidth, DashStyle lineStyle, float[] linePattern) 
		{
			StringBuilder strB = new StringBuilder();
			strB.Append(fore.ToString()).Append(lineWidth.ToString()).Append(lineStyle.ToString());
			if (linePattern != null)
				strB.Append(string.Join(",", linePattern));
			string key = strB.ToString();
			
			Pen pen = (Pen)myPenPool[key];
			if (pen == null) 
			{
				pen = new Pen(fore, lineWidth);
				pen.DashStyle = lineStyle;
				// A dash pattern is applied only for a non-solid style.
				if (linePattern != null && lineStyle != DashStyle.Solid)
					pen.DashPattern = linePattern;
				myPenPool[key] = pen;
			}
			return pen;
		}
	}
}
