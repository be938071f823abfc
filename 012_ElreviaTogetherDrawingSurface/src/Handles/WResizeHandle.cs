namespace Elrevia.Together.DrawingSurface.Handles {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.Tools;

	/// <summary>
	/// A handle to resize a node shape in the west direction.
	/// </summary>
	public class WResizeHandle : ResizeHandle  {
		public WResizeHandle(INodeShape owner, PointF loc)
			: base(owner,loc) {
		}

		public WResizeHandle(INodeShape owner, IHandleLocator loc )
			: base(owner,loc) {
		}

		public WResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
			: base(owner, boundShape, loc) {
		}

		/// <summary>
		/// Overridden. Returns the cursor.
		/// </summary>
		public override Cursor Cursor {
			get {
				return Cursors.SizeWE;
			}
			// Ignored, so the cursor always stays SizeWE.
			set {
			}
		}
		
		/// <summary>
		/// Overridden. Prepares the rects to draw.
		/// </summary>
		protected override void prepareRects(MouseEventArgs e) {
			oldRect = rect;
			// Right stays fixed; left follows the mouse but stops minimum width short of it. Right
			// 200, minimum 40, mouse X 180 gives left 160, width 40.
			rect = new Rectangle(Math.Min(rect.Right - minimumSize.Width, e.X), rect.Top, Math.Max(rect.Right - e.X, minimumSize.Width), rect.Height);
		}
	}
}
