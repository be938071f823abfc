namespace Elrevia.Together.DrawingSurface.Handles {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.Tools;

	/// <summary>
	/// A handle to resize a node shape in the north east direction.
	/// </summary>
	public class NEResizeHandle : ResizeHandle {
		public NEResizeHandle(INodeShape owner, PointF loc)
			: base(owner,loc) {
		}

		public NEResizeHandle(INodeShape owner, IHandleLocator loc )
			: base(owner,loc) {
		}

		public NEResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
			: base(owner, boundShape, loc) {
		}

		/// <summary>
		/// Overridden. Returns the cursor.
		/// </summary>
		public override Cursor Cursor {
			get {
				return Cursors.SizeNESW;
			}
			// Ignored, so the cursor always stays SizeNESW.
			set {
			}
		}

		/// <summary>
		/// Overridden. Prepares the rects to draw.
		/// </summary>
		protected override void prepareRects(MouseEventArgs e) {
			oldRect = rect;
			// Left and bottom stay fixed; top and width follow the mouse, each clamped to the
			// minimum. Left 10, bottom 100, minimum 20×20, mouse (15, 90) gives top 80, size
			// 20×20.
			rect = new Rectangle(rect.Left, 
				Math.Min(rect.Bottom - minimumSize.Height, e.Y),
				Math.Max(e.X - rect.Left, minimumSize.Width),
				Math.Max(rect.Bottom - e.Y, minimumSize.Height));
		}
	}
}
