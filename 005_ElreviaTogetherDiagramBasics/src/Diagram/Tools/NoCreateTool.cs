/*
 * Tool that allows no creation. It shows a "no" cursor while the pointer moves or drags over the
 * view, and restores the default cursor on mouse up or drop. Escape clears Activatable. All other
 * event handling is left to BaseTool.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for NoCreateTool.
	/// </summary>
	public class NoCreateTool : BaseTool
	{
		public NoCreateTool()
		{
		}

		public override void MouseDown(MouseEventArgs evt)
		{
			base.MouseDown (evt);
		}
		
		public override void MouseUp(MouseEventArgs evt)
		{
			base.MouseUp (evt);
			DrawingView.Cursor = Cursors.Default;
		}
		
		public override void MouseMove(MouseEventArgs evt)
		{
			base.MouseMove (evt);
			DrawingView.Cursor = Cursors.No;
		}

		public override void MouseDrag(MouseEventArgs evt)
		{
			base.MouseDrag (evt);
		}

		public override void DragOver(DragEventArgs evt)
		{
			base.DragOver (evt);
			DrawingView.Cursor = Cursors.No;
		}

		public override void DragDrop(DragEventArgs evt)
		{
			base.DragDrop (evt);
			DrawingView.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Returns true only for Escape; every other key returns false, whatever the base call did.
		/// </summary>
		public override bool KeyDown(KeyEventArgs evt)
		{
			base.KeyDown (evt);
			if (evt.KeyCode == Keys.Escape)
			{
				cancelCreation();
				return true;
			}
			return false;
		}
		
		private void cancelCreation()
		{
			Activatable = false;
		}
	}
}
