/*
 * Shows a message box owned by the IDE main window, with its icon chosen from the MBType, and then
 * returns keyboard focus to the window that had it before.
 */
using System;
using com.elrevia.refactoring.service.ui;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.Refactoring.Manager
{
	class MessageBoxImpl : com.elrevia.refactoring.service.ui.MessageBox
	{
		public void setMessage(string message)
		{
			this.message=message;
		}

		public void show()
		{
			IntPtr wnd = IntPtr.Zero;
			try
			{
				// Focus is captured before the box opens. The finally restores it even if Show
				// throws, but only when a non-zero handle was obtained.
				wnd = IdeService.Instance.GetFocus();
			
				System.Windows.Forms.MessageBox.Show(
					IdeService.Instance.MainIDEWindow,
					message,
					caption,
					buttons,
					icon);
			}
			finally
			{
				if (wnd!=IntPtr.Zero)
					Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.SetFocus(wnd);
			}
		}

		/// <summary>
		/// Each of INFO, WARNING and ERROR sets its matching icon; any other type leaves the icon
		/// at its previous value, which starts as MessageBoxIcon.None.
		/// </summary>
		public void setType(MBType type)
		{
			this.type=type;
			if (type==MBType.INFO)
				icon=System.Windows.Forms.MessageBoxIcon.Information;
			if (type==MBType.WARNING)
				icon=System.Windows.Forms.MessageBoxIcon.Warning;
			if (type==MBType.ERROR)
				icon=System.Windows.Forms.MessageBoxIcon.Error;
		}

		#region ------------ private fields ------------
		private string								caption=string.Empty;
		private string								message=string.Empty;
		private MessageBoxIcon						icon;
		/// <summary>
		/// Nothing here assigns this, so it stays at its default, MessageBoxButtons.OK.
		/// </summary>
		private MessageBoxButtons					buttons;
		private MBType								type=MBType.INFO;

		#endregion
		public string Caption { set { caption = value; } }
		public string Message { set { message = value; } }
	}
}
