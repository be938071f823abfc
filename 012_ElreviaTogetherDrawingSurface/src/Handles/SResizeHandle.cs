namespace Elrevia.Together.DrawingSurface.Handles {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.Tools;

	/// <summary>
	/// A handle to resize a node shape in the south direction.
	/// </summary>
	public class SResizeHandle : ResizeHandle {
		
		public SResizeHandle(INodeShape owner, PointF loc)
			: base(owner,loc) {
		}

		public SResizeHandle(INodeShape owner, IHandleLocator loc)
			: base(owner,loc) {
		}

		public SResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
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
			// Top stays fixed and height follows the mouse, never below the minimum: top 50,
			// minimum 20, mouse Y 60 gives height 20; a mouse above the top also gives 20.
			rect = new Rectangle(rect.Left, rect.Top, rect.Width, Math.Max(e.Y - rect.Top, minimumSize.Height));
		}
	}
}
