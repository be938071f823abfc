using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.movemem;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
	/// <summary>
	/// Base of the Pull Up and Push Down dialogs: the members of the class, checked when they
	/// move; the class they go to (Pull Up) or the classes they go to (Push Down); whether they
	/// stay behind as abstract declarations. Controls are built in code.
	/// </summary>
	public abstract class UpDownDialog : Util.RefactoringDialogBaseNew
	{
		private Label lblMembers = new Label();
		private CheckedListBox lstMembers = new CheckedListBox();
		private Label lblTarget = new Label();
		private ComboBox cmbTarget = new ComboBox();
		private CheckBox cbAbstract = new CheckBox();

		protected UpDownDialog()
		{
			SuspendLayout();
			lblMembers.Location = new Point(12, 12);
			lblMembers.Size = new Size(363, 16);
			lblMembers.Text = "Members:";
			lstMembers.Location = new Point(12, 30);
			lstMembers.Size = new Size(363, 120);
			lstMembers.CheckOnClick = true;
			lstMembers.TabIndex = 1;
			lstMembers.ItemCheck += new ItemCheckEventHandler(lstMembers_ItemCheck);
			lblTarget.Location = new Point(12, 160);
			lblTarget.Size = new Size(363, 16);
			cmbTarget.Location = new Point(12, 178);
			cmbTarget.Size = new Size(363, 21);
			cmbTarget.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbTarget.TabIndex = 2;
			cmbTarget.SelectedIndexChanged += new EventHandler(cmbTarget_SelectedIndexChanged);
			cbAbstract.Location = new Point(12, 206);
			cbAbstract.Size = new Size(363, 20);
			cbAbstract.Text = "Leave abstract declarations";
			cbAbstract.TabIndex = 3;
			cbAbstract.CheckedChanged += new EventHandler(cbAbstract_CheckedChanged);
			ClientSize = new Size(387, 273);
			btnOk.Location = new Point(btnOk.Left, 238);
			btnCancel.Location = new Point(btnCancel.Left, 238);
			btnHelp.Location = new Point(btnHelp.Left, 238);
			cbPreview.Location = new Point(cbPreview.Left, 238);
			cbPreview.Visible = false;
			Controls.AddRange(new Control[] { lblMembers, lstMembers, lblTarget, cmbTarget, cbAbstract });
			DialogResult = DialogResult.None;
			ResumeLayout(false);
		}

		protected UpDownParameters Parameters
		{
			get { return (UpDownParameters) Worker.Parameters; }
		}

		protected override void fillControls()
		{
			Text = Worker.Name;
			UpDownParameters par = Parameters;
			lstMembers.Items.Clear();
			for (int i = 0; i < par.MembersCount; i++)
			{
				MSInfo info = par.getMemberInfo(i);
				lstMembers.Items.Add(info.Signature, info.Selected);
			}
			bool pullUp = par is PullUpParameters;
			lblTarget.Text = pullUp ? "Pull up to:" : "Push down to:";
			cmbTarget.Items.Clear();
			foreach (SciClass cls in par.Targets)
				cmbTarget.Items.Add(cls.QualifiedName);
			// Push Down takes every descendant: the list only shows them.
			cmbTarget.Enabled = pullUp;
			if (cmbTarget.Items.Count > 0)
				cmbTarget.SelectedIndex = pullUp && par.Target != null ? Array.IndexOf(par.Targets, par.Target) : 0;
			cbAbstract.Checked = par.MembersCount > 0 && par.getMemberInfo(0).Abstract;
		}

		private void lstMembers_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			Parameters.getMemberInfo(e.Index).Selected = e.NewValue == System.Windows.Forms.CheckState.Checked;
			CheckStateLater();
		}

		private void cmbTarget_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbTarget.Enabled && cmbTarget.SelectedIndex >= 0)
				Parameters.Target = Parameters.Targets[cmbTarget.SelectedIndex];
			CheckState();
		}

		private void cbAbstract_CheckedChanged(object sender, EventArgs e)
		{
			UpDownParameters par = Parameters;
			for (int i = 0; i < par.MembersCount; i++)
				par.getMemberInfo(i).Abstract = cbAbstract.Checked;
		}

		/// <summary>
		/// ItemCheck comes before the list takes the new state: OK is checked once it has.
		/// </summary>
		private void CheckStateLater()
		{
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(CheckState));
		}
	}
}
