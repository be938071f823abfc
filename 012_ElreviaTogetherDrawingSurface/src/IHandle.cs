using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface for association with class DrawingSurface.Handle
	/// </summary>
	public interface IHandle
	{
		IShape Owner
		{
			get;
		}

		/// <summary>
		/// The tool started when this handle is dragged.
		/// </summary>
		ITool Tool
		{
			get;
		}

		bool Enabled
		{
			get;
			set;
		}

		/// <summary>
		/// Whether the handle may become enabled at all.
		/// </summary>
		bool CanBeEnabled
		{
			get;
			set;
		}

		bool Visible
		{
			get;
			set;
		}

		bool Selected
		{
			get;
			set;
		}

		Rectangle DisplayBox
		{
			get;
		}

		/// <summary>
		/// Hit test in drawing coordinates.
		/// </summary>
		bool containsPoint(int x, int y);

		bool intersects(Rectangle box);

		string Type
		{
			get;
		}

		void paint(IDrawingGraphics g);

		Cursor Cursor
		{
			get;
		}

		/// <summary>
		/// Responds to any of the events of <code>HandleOwnerEvents</code> declared in this file.
		/// This together with directions initially passed to the tool is enough to determine
		/// the behavior of the handle
		/// </summary>
		/// <param name="hoEvent">one of the <code>HandleOwnerEvents</code> values</param>
		void processOwnerEvent(HandleOwnerEvents hoEvent);
		
		void MouseLeaveHandle(MouseEventArgs evt);
		
		void MouseEnterHandle(MouseEventArgs evt);
	}
	
	
	/// <summary>Owner of the handle selected events</summary>
	public enum HandleOwnerEvents {
		/// <summary>
		/// Values are distinct bits, so events can be combined as flags.
		/// </summary>
		Selected = 1, Deselected = 2,
		MouseEnter = 4, MouseLeave = 8,
		ACTIVATE = Selected, DEACTIVATE = Deselected,
		MOVE_MODE_STARTED = MouseEnter, MOVE_MODE_FINISHED = MouseLeave,
		SHOW = Selected, HIDE = Deselected,
		HOE_SHOW = MouseEnter, HOE_HIDE = MouseLeave
	}
}
