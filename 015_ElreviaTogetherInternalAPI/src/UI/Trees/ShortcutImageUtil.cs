using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	/// <summary>
	/// Marks element icons as shortcuts: a small box with a bent arrow in the lower left corner.
	/// </summary>
	public sealed class ShortcutImageUtil
	{
		private ShortcutImageUtil()
		{
		}

		/// <summary>
		/// Returns a copy of the image with the shortcut mark drawn over it; the given bitmap is not
		/// changed.
		/// </summary>
		public static Bitmap createShortcut(Bitmap image)
		{
			if (image == null)
			{
				return null;
			}
			Bitmap result = new Bitmap(image);
			int size = System.Math.Max(5, System.Math.Min(result.Width, result.Height) / 2);
			int top = result.Height - size;
			using (Graphics g = Graphics.FromImage(result))
			{
				g.SmoothingMode = SmoothingMode.None;
				g.FillRectangle(Brushes.White, 0, top, size - 1, size - 1);
				g.DrawRectangle(Pens.Black, 0, top, size - 1, size - 1);
				// arrow from the lower left towards the upper right corner of the box
				int x0 = 2;
				int y0 = top + size - 3;
				int x1 = size - 3;
				int y1 = top + 2;
				g.DrawLine(Pens.Black, x0, y0, x0, y1 + 1);
				g.DrawLine(Pens.Black, x0, y1 + 1, x1, y1 + 1);
				g.DrawLine(Pens.Black, x1 - 1, y1, x1, y1 + 1);
				g.DrawLine(Pens.Black, x1 - 1, y1 + 2, x1, y1 + 1);
			}
			return result;
		}
	}
}
