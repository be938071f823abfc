using System;
using System.Drawing;
using System.Windows.Forms;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	/// <summary>
	/// Base of the designer-made refactoring dialogs: OK, Cancel, Help and the preview box at the
	/// bottom; subclasses add their controls and fill them from the worker's parameters.
	/// </summary>
	public abstract class RefactoringDialogBaseNew : Form, RefactoringDialog
	{
		protected Button btnOk;
		protected Button btnCancel;
		protected Button btnHelp;
		protected CheckBox cbPreview;

		private RefactoringWorker worker;

		protected RefactoringDialogBaseNew()
		{
			InitializeComponent();
		}

		public RefactoringWorker Worker {
			get {
				return worker;
			}
			set {
				worker = value;
			}
		}

		/// <summary>
		/// Fills the controls from the worker's parameters, then shows the dialog; true when the
		/// user confirmed with OK.
		/// </summary>
		public virtual bool display() {
			fillControls();
			CheckState();
			ShowDialog();
			return DialogResult == DialogResult.OK;
		}

		protected abstract void fillControls();

		protected abstract string HelpTopicKey {
			get;
		}

		/// <summary>
		/// OK is enabled while the worker accepts its parameters.
		/// </summary>
		protected virtual void CheckState() {
			btnOk.Enabled = Worker.checkParameters();
		}

		protected CheckBox getCbPreview() {
			return cbPreview;
		}

		/// <summary>
		/// The width every button takes: the widest of their captions, with 10 px padding, and
		/// no less than a button has now.
		/// </summary>
		protected virtual int getMaxBtnWidth() {
			int width = btnOk.Width;
			using(Graphics g = CreateGraphics()) {
				foreach(Button button in new Button[] { btnOk, btnCancel, btnHelp }) {
					width = Math.Max(width, (int)g.MeasureString(button.Text, button.Font).Width + 10);
				}
			}
			return width;
		}

		/// <summary>
		/// Sets the OK caption; the buttons take the width of the widest caption and stay
		/// side by side, right-aligned at the Help button's right edge.
		/// </summary>
		protected void setOkButtonText(string text) {
			btnOk.Text = text;
			int width = getMaxBtnWidth();
			int right = btnHelp.Right;
			foreach(Button button in new Button[] { btnHelp, btnCancel, btnOk }) {
				button.Width = width;
				button.Left = right - width;
				right = button.Left - 6;
			}
		}

		private void InitializeComponent()
		{
			btnOk = new Button();
			btnCancel = new Button();
			btnHelp = new Button();
			cbPreview = new CheckBox();
			SuspendLayout();
			cbPreview.Location = new Point(12, 92);
			cbPreview.Size = new Size(120, 24);
			cbPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			cbPreview.Name = "cbPreview";
			cbPreview.Text = "Preview usages";
			cbPreview.TabIndex = 100;
			btnOk.Location = new Point(138, 92);
			btnOk.Size = new Size(75, 23);
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.Name = "btnOk";
			btnOk.Text = "OK";
			btnOk.TabIndex = 101;
			btnOk.Click += new EventHandler(ok_Click);
			btnCancel.Location = new Point(219, 92);
			btnCancel.Size = new Size(75, 23);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.TabIndex = 102;
			btnHelp.Location = new Point(300, 92);
			btnHelp.Size = new Size(75, 23);
			btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnHelp.Name = "btnHelp";
			btnHelp.Text = "Help";
			btnHelp.TabIndex = 103;
			btnHelp.Click += new EventHandler(btnHelp_Click);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new Size(387, 127);
			Controls.Add(cbPreview);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			Controls.Add(btnHelp);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "RefactoringDialogBaseNew";
			ResumeLayout(false);
		}

		/// <summary>
		/// Closes with OK when the worker has no problems, or when the user goes on past them.
		/// </summary>
		private void ok_Click(object sender, EventArgs e) {
			try {
				ProblemList problems = Worker.Problems;
				if(problems.Empty || ProblemDialog.ShowProblems(problems, this)) {
					DialogResult = DialogResult.OK;
					Close();
				}
			} catch(Exception ex) {
				Logger.getLogger().severe(new Exception("ok_Click", ex));
			}
		}

		private void ShowHelp()
		{
			IIdeService ideServices = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
			ideServices.ShowHelpTopicFromKeyword(HelpTopicKey);
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			ShowHelp();
			hevent.Handled = true;
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			ShowHelp();
		}
	}
}
