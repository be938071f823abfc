using System;
using System.Drawing;
using System.Windows.Forms;

using com.elrevia.refactoring.service;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	/// <summary>
	/// Lists problems, the full text of the selected one below, and asks whether to go on.
	/// </summary>
	public class ProblemDialog : Form
	{
		private ListView lvProblems;
		private TextBox txtFull;
		private Button btnContinue;
		private Button btnCancel;

		/// <summary>
		/// Problems found by a refactoring; a fatal one can't be gone past.
		/// </summary>
		public static bool ShowProblems(ProblemList problems, IWin32Window owner) {
			return ShowProblems(problems, owner, true);
		}

		/// <summary>
		/// True when the user chooses to go on. For a refactoring (refactoring true) a fatal
		/// problem leaves only Cancel, as the worker won't refactor then.
		/// </summary>
		public static bool ShowProblems(ProblemList problems, IWin32Window owner, bool refactoring) {
			using(ProblemDialog dialog = new ProblemDialog(problems)) {
				dialog.btnContinue.Enabled = !refactoring
					|| problems.MaxSeverity.compareTo(Problem.Severity.FATAL) < 0;
				DialogResult result = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
				return result == DialogResult.OK;
			}
		}

		private ProblemDialog(ProblemList problems) {
			lvProblems = new ListView();
			lvProblems.View = View.Details;
			lvProblems.FullRowSelect = true;
			lvProblems.HideSelection = false;
			lvProblems.MultiSelect = false;
			lvProblems.Location = new Point(8, 8);
			lvProblems.Size = new Size(424, 150);
			lvProblems.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lvProblems.Columns.Add(I18n.getInstance().loadString("problems.column.severity"), 80, HorizontalAlignment.Left);
			lvProblems.Columns.Add(I18n.getInstance().loadString("problems.column.problem"), 320, HorizontalAlignment.Left);
			lvProblems.SelectedIndexChanged += new EventHandler(lvProblems_SelectedIndexChanged);
			foreach(Problem problem in problems) {
				ListViewItem item = new ListViewItem(new string[] { problem.getSeverity().ToString(), problem.Brief });
				item.Tag = problem;
				lvProblems.Items.Add(item);
			}
			txtFull = new TextBox();
			txtFull.Multiline = true;
			txtFull.ReadOnly = true;
			txtFull.ScrollBars = ScrollBars.Vertical;
			txtFull.Location = new Point(8, 166);
			txtFull.Size = new Size(424, 80);
			txtFull.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnContinue = new Button();
			btnContinue.Text = I18n.getInstance().loadString("problems.continue");
			btnContinue.DialogResult = DialogResult.OK;
			btnContinue.Location = new Point(276, 254);
			btnContinue.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel = new Button();
			btnCancel.Text = I18n.getInstance().loadString("problems.cancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(357, 254);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { lvProblems, txtFull, btnContinue, btnCancel });
			AcceptButton = btnContinue;
			CancelButton = btnCancel;
			ClientSize = new Size(440, 285);
			Text = I18n.getInstance().loadString("problems.title");
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			if(lvProblems.Items.Count > 0) {
				lvProblems.Items[0].Selected = true;
			}
		}

		private void lvProblems_SelectedIndexChanged(object sender, EventArgs e) {
			Problem problem = lvProblems.SelectedItems.Count > 0 ? lvProblems.SelectedItems[0].Tag as Problem : null;
			txtFull.Text = problem == null ? "" : problem.Full;
		}
	}
}
