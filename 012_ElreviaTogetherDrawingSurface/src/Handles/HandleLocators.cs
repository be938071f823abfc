/*
 * Places a handle relative to a bounds rectangle. AbsoluteLocator adds a fixed offset to the
 * rectangle's top-left corner, while RelativeLocator treats its point as fractions of the
 * rectangle's width and height.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Handles {
	public class AbsoluteLocator : IHandleLocator {
		public AbsoluteLocator(PointF absPoint) {
			setPoint(absPoint);
		}
		
		public AbsoluteLocator(float absX, float absY) {
			myAbsPoint = new PointF(absX, absY);
		}

		public void setPoint(PointF absPoint) {
			myAbsPoint = absPoint;
		}

		public PointF getLocation(Rectangle bounds) {
			// With bounds at (100,50) and an offset of (5,-3), the handle is placed at (105,47).
			return new PointF(bounds.X + myAbsPoint.X, 
				bounds.Y + myAbsPoint.Y);
		}

		private PointF myAbsPoint = PointF.Empty;
	}

	public class RelativeLocator : IHandleLocator {
		/// <summary>
		/// These compass instances are public and static, and setPoint changes a locator in place,
		/// so changing one of them moves every handle that uses it.
		/// </summary>
		public static RelativeLocator S = new RelativeLocator(0.5f, 1f);
		public static RelativeLocator N = new RelativeLocator(0.5f, 0.0f);
		public static RelativeLocator E = new RelativeLocator(1f, 0.5f);
		public static RelativeLocator W = new RelativeLocator(0.0f, 0.5f);
		public static RelativeLocator SE = new RelativeLocator(1f, 1f);
		public static RelativeLocator SW = new RelativeLocator(0.0f, 1f);
		public static RelativeLocator NE = new RelativeLocator(1f, 0.0f);
		public static RelativeLocator NW = new RelativeLocator(0.0f, 0.0f);

		public RelativeLocator(PointF relPoint) {
			setPoint(relPoint);
		}
		
		public RelativeLocator(float relX, float relY) {
			myRelPoint = new PointF(relX, relY);
		}

		public void setPoint(PointF relPoint) {
			myRelPoint = relPoint;
		}

		public PointF getLocation(Rectangle bounds) {
			// With SE (1,1) and bounds (10,20,40,30), the handle is placed at (50,50); with N
			// (0.5,0), it is placed at (30,20).
			return new PointF(bounds.X + bounds.Width * myRelPoint.X, 
				bounds.Y + bounds.Height * myRelPoint.Y);
		}
		private PointF myRelPoint = PointF.Empty;
	}
}
