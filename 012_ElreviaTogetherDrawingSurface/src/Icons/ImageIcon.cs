using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Icons
{
	/// <summary>
	/// Icon showing a bitmap at a point of the shape bounds. The anchor picks that point as bits:
	/// 1 left, 2 centre, 4 right; 8 top, 16 middle, 32 bottom (12 is the top-right corner). A
	/// relative location is the offset of the icon's top-left corner from the anchor point, an
	/// absolute one the offset from the top-left corner of the shape.
	/// </summary>
	public class ImageIcon : IIcon
	{
		private Bitmap myBitmap;
		private PointF myLocation;
		private bool myRelative = true;
		private int myAnchor;

		/// <summary>
		/// The offsets are stored directly, so subclasses that ignore later moves keep them.
		/// </summary>
		public ImageIcon(Bitmap bitmap, float rx, float ry, int anchor)
		{
			myBitmap = bitmap;
			myLocation = new PointF(rx, ry);
			myAnchor = anchor;
		}

		protected void setBitmap(Bitmap bitmap)
		{
			myBitmap = bitmap;
		}

		public void paint(IDrawingGraphics g, Rectangle shapeBounds)
		{
			if (myBitmap == null)
			{
				return;
			}
			RectangleF r = getBounds(shapeBounds);
			g.DrawImage(myBitmap, r.X, r.Y, r.Width, r.Height);
		}

		public RectangleF getBounds(Rectangle shapeBounds)
		{
			PointF origin = myRelative ? getAnchorPoint(shapeBounds) : new PointF(shapeBounds.X, shapeBounds.Y);
			return new RectangleF(origin.X + myLocation.X, origin.Y + myLocation.Y, Size.Width, Size.Height);
		}

		private PointF getAnchorPoint(Rectangle r)
		{
			float x = r.Left;
			if ((myAnchor & 2) != 0) x = r.Left + r.Width / 2f;
			else if ((myAnchor & 4) != 0) x = r.Right;
			float y = r.Top;
			if ((myAnchor & 16) != 0) y = r.Top + r.Height / 2f;
			else if ((myAnchor & 32) != 0) y = r.Bottom;
			return new PointF(x, y);
		}

		public virtual PointF RelLocation
		{
			set
			{
				myLocation = value;
				myRelative = true;
			}
		}

		public virtual PointF AbsLocation
		{
			set
			{
				myLocation = value;
				myRelative = false;
			}
		}

		public int Anchor
		{
			set { myAnchor = value; }
		}

		public SizeF Size
		{
			get { return myBitmap != null ? new SizeF(myBitmap.Width, myBitmap.Height) : SizeF.Empty; }
		}
	}
}
