using System;
using System.Drawing;
using System.Windows.Forms;
using com.elrevia.refactoring.plugins.movemem;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
	/// <summary>
	/// The Extract Interface and Extract Superclass dialog: the name of the new interface or
	/// class, and the members of the class, checked when they go to it. OK stays disabled while
	/// the name is no identifier or no member is checked. Controls are built in code.
	/// </summary>
	public class ExtractDialog : Util.RefactoringDialogBaseNew
	{
		private Label lblName = new Label();
		private TextBox txtName = new TextBox();
		private Label lblMembers = new Label();
		private CheckedListBox lstMembers = new CheckedListBox();

		public ExtractDialog()
		{
			SuspendLayout();
			lblName.Location = new Point(12, 12);
			lblName.Size = new Size(363, 16);
			lblName.Text = "Name:";
			txtName.Name = "txtName";
			txtName.Location = new Point(12, 30);
			txtName.Size = new Size(363, 21);
			txtName.TabIndex = 1;
			txtName.TextChanged += new EventHandler(txtName_TextChanged);
			lblMembers.Location = new Point(12, 60);
			lblMembers.Size = new Size(363, 16);
			lblMembers.Text = "Members:";
			lstMembers.Name = "lstMembers";
			lstMembers.Location = new Point(12, 78);
			lstMembers.Size = new Size(363, 140);
			lstMembers.CheckOnClick = true;
			lstMembers.TabIndex = 2;
			lstMembers.ItemCheck += new ItemCheckEventHandler(lstMembers_ItemCheck);
			ClientSize = new Size(387, 263);
			btnOk.Location = new Point(btnOk.Left, 228);
			btnCancel.Location = new Point(btnCancel.Left, 228);
			btnHelp.Location = new Point(btnHelp.Left, 228);
			cbPreview.Location = new Point(cbPreview.Left, 228);
			cbPreview.Visible = false;
			Controls.AddRange(new Control[] { lblName, txtName, lblMembers, lstMembers });
			DialogResult = DialogResult.None;
			ResumeLayout(false);
		}

		protected override string HelpTopicKey
		{
			get { return Parameters is ExtractInterfaceParameters ? "Help.Topic.ExtractInterfaceDialog" : "Help.Topic.ExtractSuperclassDialog"; }
		}

		protected ExtractParameters Parameters
		{
			get { return (ExtractParameters) Worker.Parameters; }
		}

		protected override void fillControls()
		{
			Text = Worker.Name;
			ExtractParameters par = Parameters;
			txtName.Text = par.ClassName;
			lstMembers.Items.Clear();
			for (int i = 0; i < par.MembersCount; i++)
			{
				MSInfo info = par.getMemberInfo(i);
				lstMembers.Items.Add(info.Signature, info.Selected);
			}
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			Parameters.ClassName = txtName.Text.Trim();
			CheckState();
		}

		private void lstMembers_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			Parameters.getMemberInfo(e.Index).Selected = e.NewValue == System.Windows.Forms.CheckState.Checked;
			CheckState();
		}
	}
}
