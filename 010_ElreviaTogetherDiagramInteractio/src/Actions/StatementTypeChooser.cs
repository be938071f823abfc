using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Asks for the type of a new statement block (if, for, try, ...): one list of the known types.
	/// </summary>
	public class StatementTypeChooser : Form
	{
		private readonly ListBox myTypes = new ListBox();
		private readonly string[] myValues = InteractionModelUtil.GetStatementTypes();

		public StatementTypeChooser()
		{
			Text = "Statement block";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(220, 260);

			myTypes.SetBounds(8, 8, 204, 210);
			foreach (string type in myValues)
			{
				myTypes.Items.Add(InteractionModelUtil.GetStatementName(type));
			}
			myTypes.DoubleClick += delegate { if (myTypes.SelectedIndex >= 0) { DialogResult = DialogResult.OK; } };

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(56, 226, 75, 25);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(137, 226, 75, 25);

			Controls.AddRange(new Control[] { myTypes, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public void setValue(string type)
		{
			myTypes.SelectedIndex = System.Array.IndexOf(myValues, type);
		}

		/// <summary>
		/// The chosen type; null when none is selected.
		/// </summary>
		public string getValue()
		{
			return myTypes.SelectedIndex < 0 ? null : myValues[myTypes.SelectedIndex];
		}
	}
}
