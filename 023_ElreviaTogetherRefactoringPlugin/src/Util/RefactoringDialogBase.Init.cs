using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	/// <summary>
	/// The rest of RefactoringDialogBase: the constructor and the layout built on first display,
	/// the subclass's components above the preview box and the OK, Cancel and Help buttons.
	/// </summary>
	internal abstract partial class RefactoringDialogBase
	{
		protected RefactoringDialogBase() {
			InitializeComponent();
		}

		private void initialize() {
			SuspendLayout();
			Panel root = new Panel();
			root.Location = new Point(Gap, Gap);
			root.AutoSize = true;
			addComponents(root);

			int top = root.Bottom + Gap;
			cbPreview = new CheckBox();
			cbPreview.Location = new Point(Gap, top);
			cbPreview.Text = Resources.GetString("cbPreview.Text");
			cbPreview.TabIndex = getNextTabIndex();

			btnOk = new Button();
			btnOk.Text = getOkButtonText();
			btnOk.TabIndex = getNextTabIndex();
			btnOk.Click += new EventHandler(ok_Click);
			btnCancel = new Button();
			btnCancel.Text = Resources.GetString("btnCancel.Text");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.TabIndex = getNextTabIndex();
			btnHelp = new Button();
			btnHelp.Text = Resources.GetString("btnHelp.Text");
			btnHelp.TabIndex = getNextTabIndex();
			btnHelp.Click += new EventHandler(btnHelp_Click);

			int left = Math.Max(root.Right, cbPreview.Right + 3 * (getButtonWidth() + Gap));
			Button[] buttons = new Button[] { btnHelp, btnCancel, btnOk };
			for(int i = 0; i < buttons.Length; i++) {
				buttons[i].Width = getButtonWidth();
				buttons[i].Location = new Point(left - (i + 1) * getButtonWidth() - i * Gap, top);
			}
			Controls.Add(root);
			Controls.Add(cbPreview);
			Controls.AddRange(new Control[] { btnOk, btnCancel, btnHelp });
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new Size(left + Gap, btnOk.Bottom + Gap);
			adjustClientSize();
			ResumeLayout(false);
		}
	}
}
