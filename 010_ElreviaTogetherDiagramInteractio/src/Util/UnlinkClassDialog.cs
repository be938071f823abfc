using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Util
{
	/// <summary>
	/// Asked for each message bound to an operation of a class being unlinked from its object:
	/// keep the operation's signature as the message text, or clear it; optionally for all the
	/// remaining messages. Without cancelable there is no Cancel button.
	/// </summary>
	public class UnlinkClassDialog : Form
	{
		private readonly RadioButton mySaveText = new RadioButton();
		private readonly RadioButton myClearText = new RadioButton();
		private readonly CheckBox myApplyForAll = new CheckBox();

		public UnlinkClassDialog(Entity message, bool cancelable)
		{
			Text = "Unlink class";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 150);

			Label label = new Label();
			label.Text = "Message \"" + message.getPropertyValue("@Operation") + "\" is linked to an operation of the class.";
			label.SetBounds(8, 8, 344, 32);
			mySaveText.Text = "Keep the operation text on the message";
			mySaveText.SetBounds(8, 42, 344, 20);
			mySaveText.Checked = true;
			myClearText.Text = "Clear the message text";
			myClearText.SetBounds(8, 64, 344, 20);
			myApplyForAll.Text = "Apply for all messages";
			myApplyForAll.SetBounds(8, 90, 344, 20);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(196, 118, 75, 25);
			Controls.AddRange(new Control[] { label, mySaveText, myClearText, myApplyForAll, ok });
			AcceptButton = ok;
			if (cancelable)
			{
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(277, 118, 75, 25);
				Controls.Add(cancel);
				CancelButton = cancel;
			}
			else
			{
				ok.Left = 277;
				ControlBox = false;
			}
		}

		public bool SaveTextRequested
		{
			get { return mySaveText.Checked; }
		}

		public bool ApplyForAllMessages
		{
			get { return myApplyForAll.Checked; }
		}
	}
}
