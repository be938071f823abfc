using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.SCI;
using Elrevia.Together.Refactoring.Platform.UI;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	/// <summary>
	/// Picks one element from a tree that the subclass fills; OK is enabled only on an element
	/// that passes the subclass's filter.
	/// </summary>
	internal abstract class TreeChooser : Form
	{
		private TreeView tree;
		private Button btnOk;
		private Button btnCancel;

		protected TreeChooser()
		{
			tree = new TreeView();
			tree.Location = new Point(8, 8);
			tree.Size = new Size(284, 300);
			tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tree.ImageList = RefactoringImages.Instance.ImageList;
			tree.HideSelection = false;
			tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
			tree.DoubleClick += new EventHandler(tree_DoubleClick);
			btnOk = new Button();
			btnOk.Text = "OK";
			btnOk.Location = new Point(136, 316);
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Enabled = false;
			btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(217, 316);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { tree, btnOk, btnCancel });
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new Size(300, 347);
			ShowInTaskbar = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		protected TreeView Tree {
			get {
				return tree;
			}
		}

		protected abstract void fillTree();

		protected abstract string getTitle();

		protected virtual bool filter(SciElement element) {
			return true;
		}

		/// <summary>
		/// The chosen element, or null when the user cancels.
		/// </summary>
		protected SciElement doChoose(Form parent) {
			Text = getTitle();
			tree.Nodes.Clear();
			fillTree();
			if(tree.Nodes.Count > 0) {
				tree.Nodes[0].Expand();
			}
			if(ShowDialog(parent) != DialogResult.OK) {
				return null;
			}
			return Selected;
		}

		private SciElement Selected {
			get {
				SciElement element = tree.SelectedNode == null ? null : tree.SelectedNode.Tag as SciElement;
				return element != null && filter(element) ? element : null;
			}
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e) {
			btnOk.Enabled = Selected != null;
		}

		private void tree_DoubleClick(object sender, EventArgs e) {
			if(Selected != null) {
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
