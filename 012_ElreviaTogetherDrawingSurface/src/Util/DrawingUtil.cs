/*
 * Colour and image-export helpers for the drawing surface. ColorSB shifts a colour's saturation
 * and brightness and rebuilds the colour through ColorFromAhsb, which clamps every component
 * before converting. SaveImage sends EMF and WMF requests to SaveMetafile. SaveMetafile records
 * the caller's paint callback into an enhanced metafile and, for WMF, converts that recording with
 * GDI+ and writes the resulting bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Elrevia.Together.DrawingSurface.Util 
{
	public class DrawingUtil
	{
		public static Color ColorSB(Color baseColor, float s, float b) 
		{
			// The offsets may push saturation or brightness past 0 to 1, and ColorFromAhsb clamps
			// them, so a large positive b yields white.
			return ColorFromAhsb(baseColor.A, baseColor.GetHue(), baseColor.GetSaturation() + s, baseColor.GetBrightness() + b);
		}

		//convert from HSB-chromacity to RGB value 
		public static Color ColorFromAhsb(int a, float h, float s, float b) 
		{
			if (0 > a) 
				a = 0;
			if (255 < a) 
				a = 255;
			if (0.0f > h) 
				h = 0.0f;
			if (360.0f < h) 
				h = 360.0f;
			if (0.0f > s) 
				s = 0.0f;
			if (1.0f < s) 
				s = 1.0f;
			if (0.0f > b) 
				b = 0.0f;
			if (1.0f < b) 
				b = 1.0f; 
			
			// With no saturation every channel is the brightness scaled to 0..255, so b 0.5 gives
			// grey 128.
			if (0.0f == s) 
				return Color.FromArgb(a, Convert.ToInt32(b * 255.0f), Convert.ToInt32(b * 255.0f), Convert.ToInt32(b * 255.0f));
			
			float fMax, fMid, fMin; 
			if (.5 < b) 
			{ 
				fMax = b - (b * s) + s; 
				fMin = b + (b * s) - s; 
			} 
			else 
			{ 
				fMax = b + (b * s); 
				fMin = b - (b * s); 
			} 
			
			// The hue picks one of six 60-degree sextants; hue 360 gives sextant 6, which falls to
			// the default case just like 0.
			int iSextant = (int)Math.Floor((double)(h / 60.0f)); 
			// Hues from 300 up become negative angles for the sextant-5 arithmetic; 330 ends as
			// -0.5 after the division and gives (255,0,128).
			if (300.0f <= h) 
			{ 
				h -= 360.0f; 
			} 
			h /= 60.0f; 
			// The hue becomes a position within its sextant, negative for odd sextants, so fMid
			// lies between fMin and fMax. For example, hue 90 at s 1 and b 0.5 gives h -0.5, fMid
			// 0.5 and RGB (128,255,0).
			h -= 2.0f * (float) Math.Floor( 
				(double)	   
				((iSextant + 1.0f) %	6.0f /	2.0f)); 
			
			
			if (0 == iSextant % 2) { 
				fMid = h * (fMax - fMin) + fMin; 
			} else { 
				fMid = fMin - h * (fMax - fMin); 
			} 
			
			int iMax = Convert.ToInt32(fMax * 255.0f); 
			int iMid = Convert.ToInt32(fMid * 255.0f); 
			int iMin = Convert.ToInt32(fMin * 255.0f); 
			
			switch (iSextant) 
			{ 
				case 1: 
					return Color.FromArgb(a, iMid, iMax, iMin); 
				case 2: 
					return Color.FromArgb(a, iMin, iMax, iMid); 
				case 3: 
					return Color.FromArgb(a, iMin, iMid, iMax); 
				case 4: 
					return Color.FromArgb(a, iMid, iMin, iMax); 
				case 5: 
					return Color.FromArgb(a, iMax, iMin, iMid); 
				default: 
					return Color.FromArgb(a, iMax, iMid, iMin); 
			} 
		}

		[System.Runtime.InteropServices.DllImport("gdiplus.dll")]
		private static extern uint GdipEmfToWmfBits(IntPtr hEmf, uint bufferSize, byte[] buffer, int mappingMode, int flags);

		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteEnhMetaFile(IntPtr hEmf);

		private const int MM_ANISOTROPIC = 8;
		private const int EmfToWmfBitsFlagsIncludePlaceable = 2;

		/// <summary>
		/// Saves image to fileName in format; EMF and WMF are recorded by paint through SaveMetafile.
		/// </summary>
		public static void SaveImage(string fileName, System.Drawing.Imaging.ImageFormat format, Image image, Action<Graphics> paint)
		{
			if (System.Drawing.Imaging.ImageFormat.Emf.Equals(format) || System.Drawing.Imaging.ImageFormat.Wmf.Equals(format))
			{
				SaveMetafile(fileName, System.Drawing.Imaging.ImageFormat.Wmf.Equals(format), image, paint);
			} else
			{
				image.Save(fileName, format);
			}
		}

		/// <summary>
		/// A bitmap has no EMF or WMF encoder (Save writes PNG data), so paint records the drawing
		/// into a metafile the size of reference on a white ground; WMF is converted from it.
		/// </summary>
		public static void SaveMetafile(string fileName, bool wmf, Image reference, Action<Graphics> paint)
		{
			System.Drawing.Imaging.Metafile meta;
			// The reference image's device context serves only as the metafile's reference device
			// and is released before any drawing.
			using (Graphics refG = Graphics.FromImage(reference))
			{
				IntPtr hdc = refG.GetHdc();
				try
				{
					meta = wmf
						? new System.Drawing.Imaging.Metafile(new System.IO.MemoryStream(), hdc, System.Drawing.Imaging.EmfType.EmfOnly)
						: new System.Drawing.Imaging.Metafile(fileName, hdc, System.Drawing.Imaging.EmfType.EmfOnly);
				}
				finally
				{
					refG.ReleaseHdc(hdc);
				}
			}
			using (meta)
			{
				// Disposing this Graphics ends the recording, which must happen before the handle
				// is taken for conversion.
				using (Graphics g = Graphics.FromImage(meta))
				{
					g.FillRectangle(Brushes.White, 0, 0, reference.Width, reference.Height);
					paint(g);
				}
				if (wmf)
				{
					IntPtr hEmf = meta.GetHenhmetafile();
					try
					{
						// The first call with no buffer returns the needed size; a result of zero
						// means GDI+ could not convert.
						uint len = GdipEmfToWmfBits(hEmf, 0, null, MM_ANISOTROPIC, EmfToWmfBitsFlagsIncludePlaceable);
						if (len == 0)
						{
							throw new Exception("WMF conversion failed");
						}
						byte[] bits = new byte[len];
						GdipEmfToWmfBits(hEmf, len, bits, MM_ANISOTROPIC, EmfToWmfBitsFlagsIncludePlaceable);
						System.IO.File.WriteAllBytes(fileName, bits);
					}
					finally
					{
						DeleteEnhMetaFile(hEmf);
					}
				}
			}
		}
	}
}
