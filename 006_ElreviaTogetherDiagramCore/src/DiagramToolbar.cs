/*
 * Toolbar strip for one diagram view, filled with controls made by the toolbar item factories the
 * diagram registry returns for that view's diagram reference. Initialize adds the controls and
 * sets the Initialized flag; DisposeItems removes them and clears the flag.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core {
	internal class DiagramToolbar : ToolStrip {
		private DiagramView myDiagramView;
		private bool myInitialized;

		public DiagramToolbar(DiagramView view) {
			myDiagramView = view;

			Dock = DockStyle.None;
			AutoSize = false;
			LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;

			// RenderMode is set through its property descriptor, so when that property is not
			// found the step is skipped rather than failing.
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this)["RenderMode"];
			if (prop != null) {
				prop.SetValue(this, ToolStripRenderMode.System);
			}
		}

		public bool Initialized {
			get { return myInitialized; }
		}

		public void Initialize() {
			ICollection coll = ((DiagramManager) DiagramDrawingManagerAccess.Manager).Registry.getToolbarItemFactories(myDiagramView.Diagram.DiagramReference);

			foreach (IDiagramToolbarItemFactory factory in coll) {
				IDiagramToolbarItem item = factory.creteToolbarItem(myDiagramView.Diagram);
				// Items whose factory gives no UI control are left off the strip.
				if (item.UIControl != null) {
					this.Items.Add(item.UIControl);
				}
			}

			myInitialized = true;
		}

		public void DisposeItems() {
			try {
				Items.Clear();
			} finally {
				// In the finally block, the flag is cleared even if clearing the items throws.
				myInitialized = false;
			}
		}

		public ToolStrip ToolbarControl {
			get { return this; }
		}


		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			Graphics g = e.Graphics;
			Size size = Size;
			// Draws a 3D border inset by one pixel over the default painting.
			ControlPaint.DrawBorder3D(g, 1, 1, size.Width - 1, size.Height - 1);
		}
	}
}
