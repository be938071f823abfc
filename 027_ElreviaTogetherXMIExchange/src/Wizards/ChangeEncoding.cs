using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.Wizards
{
	/// <summary>
	/// Asked when the file names an encoding that is not a standard one: the user picks the
	/// encoding to read it with (the nearest standard one is proposed). OK returns DialogResult.OK.
	/// </summary>
	public class ChangeEncoding : Form
	{
		private Label message;
		private ComboBox encoding;
		private Button okBtn;
		private Button cancelBtn;

		public ChangeEncoding(string encFromFile, string encStandard)
		{
			message = new Label();
			message.Location = new Point(12, 12);
			message.Size = new Size(360, 40);
			message.Text = XMIInterchangeMessages.getFormattedString("xmiimport.encoding.nonstandard", encFromFile);
			encoding = new ComboBox();
			encoding.Name = "encoding";
			encoding.Location = new Point(12, 58);
			encoding.Size = new Size(360, 21);
			encoding.Items.AddRange(XMIExportData.getEncodings());
			encoding.Text = encStandard;
			okBtn = new Button();
			okBtn.Name = "okBtn";
			okBtn.Text = "OK";
			okBtn.Location = new Point(216, 92);
			okBtn.DialogResult = DialogResult.OK;
			cancelBtn = new Button();
			cancelBtn.Name = "cancelBtn";
			cancelBtn.Text = "Cancel";
			cancelBtn.Location = new Point(297, 92);
			cancelBtn.DialogResult = DialogResult.Cancel;
			Text = XMIInterchangeMessages.getString("xmiimport.encoding.title");
			ClientSize = new Size(384, 127);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = okBtn;
			CancelButton = cancelBtn;
			Controls.AddRange(new Control[] { message, encoding, okBtn, cancelBtn });
		}

		/// <summary>
		/// The encoding chosen.
		/// </summary>
		public virtual string getEncoding()
		{
			return encoding.Text;
		}
	}
}
