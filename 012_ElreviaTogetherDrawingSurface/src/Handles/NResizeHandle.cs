namespace Elrevia.Together.DrawingSurface.Handles {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.Tools;

	/// <summary>
	/// A handle to resize a node shape in the north direction.
	/// </summary>
	public class NResizeHandle : ResizeHandle  {
		public NResizeHandle(INodeShape owner, PointF loc)
			: base(owner,loc) {
		}

		public NResizeHandle(INodeShape owner, IHandleLocator loc )
			: base(owner,loc) {
		}

		public NResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
			: base(owner, boundShape, loc) {
		}

		/// <summary>
		/// Overridden. Returns the cursor.
		/// </summary>
		public override Cursor Cursor {
			get {
				return Cursors.SizeNS;
			}
			// Ignored, so the cursor always stays SizeNS.
			set {
			}
		}

		/// <summary>
		/// Overridden. Prepares the rects to draw.
		/// </summary>
		protected override void prepareRects(MouseEventArgs e) {
			oldRect = rect;
			// Bottom stays fixed; top follows the mouse but stops minimum height above it. Bottom
			// 100, minimum 20, mouse Y 90 gives top 80, height 20.
			rect = new Rectangle(rect.Left, Math.Min(rect.Bottom - minimumSize.Height, e.Y), rect.Width, Math.Max(rect.Bottom - e.Y, minimumSize.Height));
		}

	}

}
