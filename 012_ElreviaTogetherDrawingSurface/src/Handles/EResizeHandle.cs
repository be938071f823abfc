namespace Elrevia.Together.DrawingSurface.Handles {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.Tools;

	/// <summary>
	/// A handle to resize a node shape in the east direction.
	/// </summary>
	public class EResizeHandle : ResizeHandle  {
		
		public EResizeHandle(INodeShape owner, PointF loc)
			: base(owner,loc) {
		}

		public EResizeHandle(INodeShape owner, IHandleLocator loc )
			: base(owner,loc) {
		}

		public EResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
			: base(owner, boundShape, loc) {
		}

		/// <summary>
		/// Overridden. Prepares the rects to draw.
		/// </summary>
		protected override void prepareRects(MouseEventArgs e) {
			oldRect = rect;
			// Left stays fixed and width follows the mouse, never below the minimum: left 10,
			// minimum 30, mouse X 15 gives width 30, not 5.
			rect = new Rectangle(rect.Left, rect.Top, Math.Max(e.X - rect.Left, minimumSize.Width), rect.Height);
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

	}
}
