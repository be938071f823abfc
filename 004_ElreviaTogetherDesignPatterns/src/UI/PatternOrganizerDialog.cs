using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.UI
{
	/// <summary>
	/// The pattern organizer: the shortcut registry as a tree of folders and pattern shortcuts,
	/// edited through the tree's context menu; OK saves the tree, Cancel reloads it from its file.
	/// </summary>
	public class PatternOrganizerDialog : Form
	{
		private TreeView m_tree;
		private ContextMenu m_menu;
		private Button m_btnRegistry;
		private Button m_btnRoots;
		private Button m_btnExport;
		private Button m_btnOk;
		private Button m_btnCancel;
		private IPatternShortcutItem m_objClipboard;

		public PatternOrganizerDialog()
		{
			Text = DPResources.GetString("dcm_text_pattern_organizer");
			ClientSize = new Size(460, 420);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;

			m_tree = new TreeView();
			m_tree.SetBounds(8, 8, 444, 364);
			m_tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_tree.HideSelection = false;
			m_tree.ImageList = new ImageList();
			foreach (string key in new string[] { "folder_closed.png", "folder_open.png", "pattern.png", "pattern_off.png" })
			{
				m_tree.ImageList.Images.Add(DPResources.GetImage(key));
			}
			m_tree.AfterExpand += delegate(object sender, TreeViewEventArgs e) { ((PatternTreeNode)e.Node).UpdateSettings(); };
			m_tree.AfterCollapse += delegate(object sender, TreeViewEventArgs e) { ((PatternTreeNode)e.Node).UpdateSettings(); };
			m_tree.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				TreeNode node = m_tree.GetNodeAt(e.X, e.Y);
				if (node != null)
				{
					m_tree.SelectedNode = node;
				}
			};

			m_menu = new ContextMenu();
			AddCommand(MenuCommands.AddSubfolder, "$organizer_add_folder");
			AddCommand(MenuCommands.AddPattern, "$organizer_add_pattern");
			AddCommand(MenuCommands.CutItem, "$organizer_cut");
			AddCommand(MenuCommands.CopyItem, "$organizer_copy");
			AddCommand(MenuCommands.PasteItem, "$organizer_paste");
			AddCommand(MenuCommands.DeleteItem, "$organizer_delete");
			AddCommand(MenuCommands.SortItem, "$organizer_sort");
			AddCommand(MenuCommands.AssignPattern, "$organizer_assign");
			m_menu.Popup += new EventHandler(OnMenuPopup);
			m_tree.ContextMenu = m_menu;

			m_btnRegistry = AddButton("$organizer_registry", 8, new EventHandler(OnRegistry));
			m_btnRoots = AddButton("$organizer_shared_roots", 96, new EventHandler(OnSharedRoots));
			m_btnExport = AddButton("$organizer_export", 184, new EventHandler(OnExport));
			m_btnOk = AddButton("$dlg_ok", 284, new EventHandler(OnOk));
			m_btnCancel = AddButton("$dlg_cancel", 372, null);
			m_btnOk.DialogResult = DialogResult.OK;
			m_btnCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = m_btnOk;
			CancelButton = m_btnCancel;
			Controls.Add(m_tree);

			FillTree();
		}

		/// <summary>
		/// The tree's top nodes, one per item under the registry root.
		/// </summary>
		internal TreeNodeCollection Nodes
		{
			get { return m_tree.Nodes; }
		}

		/// <summary>
		/// Runs a context menu command on the node (the commands' menu items call this).
		/// </summary>
		internal void RunCommand(MenuCommands command, TreeNode node)
		{
			IPatternShortcutItem item = node == null ? Registry.Root : (IPatternShortcutItem)node.Tag;
			IPatternShortcutItem folder = item.Type == PatternShortcutType.Folder ? item : (item.Parent ?? Registry.Root);
			switch (command)
			{
				case MenuCommands.AddSubfolder:
					folder.Paste(folder.CreateFolder(DPResources.GetString("$organizer_new_folder"), ""), null);
					break;
				case MenuCommands.AddPattern:
					foreach (string upid in ChoosePatterns(null))
					{
						IPatternRegistryItem registryItem = PatternRegistryAccess.PatternRegistry.FindItem(upid);
						folder.Paste(folder.CreatePattern(registryItem == null ? upid : registryItem.Name, upid), null);
					}
					break;
				case MenuCommands.CutItem:
					m_objClipboard = item.Cut();
					break;
				case MenuCommands.CopyItem:
					m_objClipboard = item.Copy();
					break;
				case MenuCommands.PasteItem:
					if (m_objClipboard != null && folder.CanPaste(m_objClipboard))
					{
						folder.Paste(m_objClipboard, null);
						m_objClipboard = null;
					}
					break;
				case MenuCommands.DeleteItem:
					item.Delete();
					break;
				case MenuCommands.SortItem:
					folder.Sort();
					break;
				case MenuCommands.AssignPattern:
					string[] upids = ChoosePatterns(item.UPID);
					if (upids.Length > 0)
					{
						item.UPID = upids[0];
					}
					break;
			}
			FillTree();
		}

		private IPatternShortcutRegistry Registry
		{
			get { return PatternRegistryAccess.ShortcutRegistry; }
		}

		private void FillTree()
		{
			m_tree.BeginUpdate();
			m_tree.Nodes.Clear();
			AddNodes(m_tree.Nodes, Registry.Root);
			m_tree.EndUpdate();
		}

		private void AddNodes(TreeNodeCollection nodes, IPatternShortcutItem parent)
		{
			foreach (IPatternShortcutItem item in parent.Items)
			{
				PatternTreeNode node = new PatternTreeNode(item);
				nodes.Add(node);
				AddNodes(node.Nodes, item);
			}
		}

		private string[] ChoosePatterns(string selectedUpid)
		{
			using (PatternRegistryDialog dialog = new PatternRegistryDialog(selectedUpid))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedPatternUpids != null)
				{
					return dialog.SelectedPatternUpids.Split(',');
				}
			}
			return new string[0];
		}

		private void AddCommand(MenuCommands command, string textKey)
		{
			MenuItem menuItem = new MenuItem(DPResources.GetString(textKey));
			menuItem.Tag = command;
			menuItem.Click += delegate(object sender, EventArgs e) { RunCommand(command, m_tree.SelectedNode); };
			m_menu.MenuItems.Add(menuItem);
		}

		private Button AddButton(string textKey, int left, EventHandler click)
		{
			Button button = new Button();
			button.Text = DPResources.GetString(textKey);
			button.SetBounds(left, 384, 80, 26);
			button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			if (click != null)
			{
				button.Click += click;
			}
			Controls.Add(button);
			return button;
		}

		private void OnMenuPopup(object sender, EventArgs e)
		{
			IPatternShortcutItem item = m_tree.SelectedNode == null ? null : (IPatternShortcutItem)m_tree.SelectedNode.Tag;
			foreach (MenuItem menuItem in m_menu.MenuItems)
			{
				switch ((MenuCommands)menuItem.Tag)
				{
					case MenuCommands.CutItem:
					case MenuCommands.CopyItem:
					case MenuCommands.DeleteItem:
						menuItem.Enabled = item != null;
						break;
					case MenuCommands.PasteItem:
						menuItem.Enabled = m_objClipboard != null;
						break;
					case MenuCommands.AssignPattern:
						menuItem.Enabled = item != null && item.Type == PatternShortcutType.Shortcut;
						break;
				}
			}
		}

		private void OnRegistry(object sender, EventArgs e)
		{
			ChoosePatterns(null);
			FillTree();
		}

		private void OnSharedRoots(object sender, EventArgs e)
		{
			using (SharedPatternsRoots dialog = new SharedPatternsRoots())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					SetSharedRoots(dialog.Roots);
				}
			}
		}

		/// <summary>
		/// Keeps the shared pattern roots and reads the patterns and the patterns tree again, so
		/// the roots' templets and shortcuts join them.
		/// </summary>
		internal void SetSharedRoots(string[] roots)
		{
			FolderGate.GetInstance().SetSharedPatternHome(roots);
			PatternRegistryAccess.PatternRegistry.Synchronize(true);
			((PatternShortcutRegistry)Registry).Load();
			FillTree();
		}

		private void OnExport(object sender, EventArgs e)
		{
			IPatternShortcutItem item = m_tree.SelectedNode == null ? Registry.Root : (IPatternShortcutItem)m_tree.SelectedNode.Tag;
			new ExportPatterns(item).DoExport();
		}

		private void OnOk(object sender, EventArgs e)
		{
			Registry.Save();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Changes not confirmed with OK are dropped: the tree is read again from its file.
			if (DialogResult != DialogResult.OK)
			{
				((PatternShortcutRegistry)Registry).Load();
			}
			base.OnFormClosed(e);
		}
	}
}
