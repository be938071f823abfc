/*
 * Shows the results of an audit run as a sortable ListView whose rows can expand into child rows,
 * with an optional tree on the left that groups rows by one column. The run model's list is never
 * shown directly: initModel or OnGroupBy copy it into a working AuditListModel and AuditListItems,
 * and initList rebuilds the ListView's columns and rows from whichever working list is current.
 * Sorting, expanding, grouping and tree selection each change that current list or its state and
 * then call initList again. Menu and keyboard actions work on the row held in contextAuditItem or
 * on the selection, and updateToolBox reports through a callback which toolbar commands apply.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Text;
using com.elrevia.sapient.core.plugin.audit;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.QAui.Core.ListModel;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.QAui.QADialog;
using Elrevia.Together.QAui.Print;
using Elrevia.Together.InternalAPI.UI;

namespace Elrevia.Together.QAui.AuditView
{
	internal class AuditViewTable : System.Windows.Forms.UserControl, IViewQA
	{
		private int sortColumn = -1;
		/// <summary>
		/// Either 1 or -1; it is passed with sortColumn to AuditListItems.Sort.
		/// </summary>
		private int sortDirection;	
		/// <summary>
		/// Index into the column model of the grouping column, or -1 while the list is ungrouped.
		/// </summary>
		private int groupColumn = -1;
		private string groupName = string.Empty;
		private string saveDirectory;
		private int nTotalCount;
		/// <summary>
		/// The row under the pointer at the last right click; the menu handlers and AddToClipboard
		/// read it.
		/// </summary>
		private AuditListItem contextAuditItem;
		private bool controlDisposed = false;
		private EnableButton toolBoxCallBack = null;
	
		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.ListView list;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.ColumnHeader colSeverity;
		private System.Windows.Forms.ColumnHeader colResource;
		private System.Windows.Forms.ColumnHeader colLine;
		private ImageList imageList;
		private ColumnHeader colFolder;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel listPanel;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;

		/// <summary>
		/// Indices into imageList that mark a row with no children, a collapsed row and an expanded
		/// row; list_MouseDown compares each row's ImageIndex with them.
		/// </summary>
		private int EMPTY_ICON = 0;
		private int COLLAPSED_ICON = 1;
		private int EXPANDED_ICON = 2;

		private AuditRunModel auditRunModel;
		private AuditListModel auditModel;
		private AuditListItems auditItems;
		/// <summary>
		/// The run model's own list; rows are copied from it and it is never put into the ListView
		/// itself.
		/// </summary>
		private AuditListItems originalAuditItems;
		private Core.Registry.AuditItem qaRoot;

		/// <summary>
		/// Loaded once when the type is first used.
		/// </summary>
		private static string UNGROUP_ITEM = QAResources.GetString("audit.table.group.ungroup");
		private static string SHOW_DESCRIPTION = QAResources.GetString("audit.table.show_description");
		private static string OPEN_SOURCE = QAResources.GetString("audit.table.open_source");
		private static string COPY_TO_CLIPBOARD = QAResources.GetString("audit.table.copy_to_clipboard");

		internal AuditViewTable(AuditRunModel model)
		{
			this.auditRunModel = model;
			originalAuditItems = model.List;
			qaRoot = model.Root;
			
			IdeService.Instance.InitLocale();
			
			InitializeComponent();

			this.Dock = DockStyle.Fill;
			splitter1.Cursor = Cursors.Default;

			// Starts sorted ascending by the first column, before initModel and initList build the
			// first view.
			sortColumn = 0;
			sortDirection = 1;
			initModel();
			initList(true);
			tree.Hide();
			
			list.ShowItemToolTips = true;
		}

		internal void cleanup()
		{
			// Empties the controls and disposes the control before the lists they show are cleared
			// and released.
			list.Items.Clear();
			list.Columns.Clear();
			tree.Nodes.Clear();
			
			Dispose(true);

			originalAuditItems.Clear();
			originalAuditItems = null;
			qaRoot = null;

			auditRunModel.List.Clear();
			auditRunModel = null;

			auditModel.Clear();
			auditModel = null;

			auditItems.Clear();
			auditItems = null;
		}

		public void Refresh(CommonRunModel model)
		{
			// Picks up the new list and root, then rebuilds with the current groupColumn, so an
			// active grouping is applied again to the new results.
			this.auditRunModel = model as AuditRunModel;
			originalAuditItems = auditRunModel.List;
			qaRoot = auditRunModel.Root;
			OnGroupBy();
			updateToolBox();
		}

		/// <summary>
		/// Copies every top-level row and its child rows into a new model, counting both levels;
		/// three rows with two children each give nTotalCount 9.
		/// </summary>
		private void initModel()
		{
			nTotalCount = 0;
			auditModel = new AuditListModel(auditModel);
			auditItems = new AuditListItems(auditModel);
			for (int i = 0; i < originalAuditItems.Count; i++)
			{
				AuditListItem item = originalAuditItems[i];
				AuditListItem old = new AuditListItem(item, auditModel);
				for (int j = 0; j < item.Count; j++)
				{
					old.Add(new AuditListItem(item[j], auditModel));
					nTotalCount++;
				}
				auditItems.Add(old);
				nTotalCount++;
			}
		}

		/// <summary>
		/// Rebuilds the ListView from auditItems; with doSort false the existing row order is kept,
		/// which an expand or collapse needs.
		/// </summary>
		private void initList(bool doSort)
		{
			list.BeginUpdate();
			list.SelectedItems.Clear();
			list.Items.Clear();

			// Writes the widths the user may have dragged back into the column model before the
			// headers are removed, so they survive the rebuild; the model needs at least as many
			// columns as the ListView has.
			for (int i = 0; i < list.Columns.Count; i++)
			{
				auditModel.ColumnModel[i].ColumnHeader.Width = list.Columns[i].Width;
			}

			list.Columns.Clear();
			for (int i = 0; i < auditModel.ColumnModel.Count; i++)
			{
				list.Columns.Add(auditModel.ColumnModel[i].ColumnHeader);
			}

			if (doSort)
			{
				// A negative sortColumn falls back to ascending order on the first column.
				if (sortColumn >= 0)
				{
					auditItems.Sort(sortColumn, sortDirection);
				}
				else
				{
					sortColumn = 0;
					sortDirection = 1;
					auditItems.Sort(sortColumn, sortDirection);
				}
			}
	
			// The rows come from auditItems, so collapsed rows contribute no child rows here.
			ArrayList items = auditItems.GetListViewItems();
			for (int i = 0; i < items.Count; i++)
			{
				list.Items.Add(items[i] as ListViewItem);
			}
			list.EndUpdate();
		}
	
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Set first so IsDisposed reports true even while disposal is still running.
			controlDisposed = true;

			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AuditViewTable));
		this.tree = new System.Windows.Forms.TreeView();
		this.list = new System.Windows.Forms.ListView();
		this.colDescription = new System.Windows.Forms.ColumnHeader();
		this.colSeverity = new System.Windows.Forms.ColumnHeader();
		this.colResource = new System.Windows.Forms.ColumnHeader();
		this.colFolder = new System.Windows.Forms.ColumnHeader();
		this.colLine = new System.Windows.Forms.ColumnHeader();
		this.contextMenu = new System.Windows.Forms.ContextMenu();
		this.imageList = new System.Windows.Forms.ImageList(this.components);
		this.panel1 = new System.Windows.Forms.Panel();
		this.listPanel = new System.Windows.Forms.Panel();
		this.splitter1 = new System.Windows.Forms.Splitter();
		this.panel1.SuspendLayout();
		this.listPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// tree
		// 
		this.tree.AccessibleDescription = resources.GetString("tree.AccessibleDescription");
		this.tree.AccessibleName = resources.GetString("tree.AccessibleName");
		this.tree.Anchor = (System.Windows.Forms.AnchorStyles)(resources.GetObject("tree.Anchor"));
		this.tree.BackgroundImage = (System.Drawing.Image)(resources.GetObject("tree.BackgroundImage"));
		this.tree.Dock = (System.Windows.Forms.DockStyle)(resources.GetObject("tree.Dock"));
		this.tree.Enabled = ((bool)(resources.GetObject("tree.Enabled")));
		this.tree.Font = ((System.Drawing.Font)(resources.GetObject("tree.Font")));
		this.tree.HideSelection = false;
		this.tree.ImageIndex = ((int)(resources.GetObject("tree.ImageIndex")));
		this.tree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tree.ImeMode")));
		this.tree.Indent = ((int)(resources.GetObject("tree.Indent")));
		this.tree.ItemHeight = ((int)(resources.GetObject("tree.ItemHeight")));
		this.tree.Location = ((System.Drawing.Point)(resources.GetObject("tree.Location")));
		this.tree.Name = "tree";
		this.tree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tree.RightToLeft")));
		this.tree.SelectedImageIndex = ((int)(resources.GetObject("tree.SelectedImageIndex")));
		this.tree.Size = ((System.Drawing.Size)(resources.GetObject("tree.Size")));
		this.tree.TabIndex = ((int)(resources.GetObject("tree.TabIndex")));
		this.tree.Text = resources.GetString("tree.Text");
		this.tree.Visible = ((bool)(resources.GetObject("tree.Visible")));
		this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
		this.tree.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.list_HelpRequested);
		// 
		// list
		// 
		this.list.AccessibleDescription = resources.GetString("list.AccessibleDescription");
		this.list.AccessibleName = resources.GetString("list.AccessibleName");
		this.list.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("list.Alignment")));
		this.list.Anchor = (System.Windows.Forms.AnchorStyles)(resources.GetObject("list.Anchor"));
		this.list.BackgroundImage = (System.Drawing.Image)(resources.GetObject("list.BackgroundImage"));
		this.list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDescription,
            this.colSeverity,
            this.colResource,
            this.colFolder,
            this.colLine});
		this.list.ContextMenu = this.contextMenu;
		this.list.Dock = (System.Windows.Forms.DockStyle)(resources.GetObject("list.Dock"));
		this.list.Enabled = ((bool)(resources.GetObject("list.Enabled")));
		this.list.Font = ((System.Drawing.Font)(resources.GetObject("list.Font")));
		this.list.FullRowSelect = true;
		this.list.GridLines = true;
		this.list.HideSelection = false;
		this.list.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("list.ImeMode")));
		this.list.LabelWrap = ((bool)(resources.GetObject("list.LabelWrap")));
		this.list.Location = ((System.Drawing.Point)(resources.GetObject("list.Location")));
		this.list.Name = "list";
		this.list.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("list.RightToLeft")));
		this.list.Size = ((System.Drawing.Size)(resources.GetObject("list.Size")));
		this.list.SmallImageList = this.imageList;
		this.list.TabIndex = ((int)(resources.GetObject("list.TabIndex")));
		this.list.Text = resources.GetString("list.Text");
		this.list.View = System.Windows.Forms.View.Details;
		this.list.Visible = ((bool)(resources.GetObject("list.Visible")));
		this.list.MouseDown += new System.Windows.Forms.MouseEventHandler(this.list_MouseDown);
		this.list.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.list_KeyPress);
		this.list.DoubleClick += new System.EventHandler(this.list_DoubleClick);
		this.list.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.list_ColumnClick);
		this.list.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.list_HelpRequested);
		// 
		// colDescription
		// 
		this.colDescription.Text = resources.GetString("colDescription.Text");
		this.colDescription.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colDescription.TextAlign")));
		this.colDescription.Width = ((int)(resources.GetObject("colDescription.Width")));
		// 
		// colSeverity
		// 
		this.colSeverity.Text = resources.GetString("colSeverity.Text");
		this.colSeverity.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colSeverity.TextAlign")));
		this.colSeverity.Width = ((int)(resources.GetObject("colSeverity.Width")));
		// 
		// colResource
		// 
		this.colResource.Text = resources.GetString("colResource.Text");
		this.colResource.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colResource.TextAlign")));
		this.colResource.Width = ((int)(resources.GetObject("colResource.Width")));
		// 
		// colFolder
		// 
		this.colFolder.Text = resources.GetString("colFolder.Text");
		this.colFolder.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colFolder.TextAlign")));
		this.colFolder.Width = ((int)(resources.GetObject("colFolder.Width")));
		// 
		// colLine
		// 
		this.colLine.Text = resources.GetString("colLine.Text");
		this.colLine.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colLine.TextAlign")));
		this.colLine.Width = ((int)(resources.GetObject("colLine.Width")));
		// 
		// contextMenu
		// 
		this.contextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu.RightToLeft")));
		// 
		// imageList
		// 
		this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
		this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
		this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
		this.imageList.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// panel1
		// 
		this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
		this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
		this.panel1.Anchor = (System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor"));
		this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
		this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
		this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
		this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
		this.panel1.Controls.Add(this.listPanel);
		this.panel1.Controls.Add(this.splitter1);
		this.panel1.Controls.Add(this.tree);
		this.panel1.Dock = (System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock"));
		this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
		this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
		this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
		this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
		this.panel1.Name = "panel1";
		this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
		this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
		this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
		this.panel1.Text = resources.GetString("panel1.Text");
		this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
		// 
		// listPanel
		// 
		this.listPanel.AccessibleDescription = resources.GetString("listPanel.AccessibleDescription");
		this.listPanel.AccessibleName = resources.GetString("listPanel.AccessibleName");
		this.listPanel.Anchor = (System.Windows.Forms.AnchorStyles)(resources.GetObject("listPanel.Anchor"));
		this.listPanel.AutoScroll = ((bool)(resources.GetObject("listPanel.AutoScroll")));
		this.listPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("listPanel.AutoScrollMargin")));
		this.listPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("listPanel.AutoScrollMinSize")));
		this.listPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listPanel.BackgroundImage")));
		this.listPanel.Controls.Add(this.list);
		this.listPanel.Dock = (System.Windows.Forms.DockStyle)(resources.GetObject("listPanel.Dock"));
		this.listPanel.Enabled = ((bool)(resources.GetObject("listPanel.Enabled")));
		this.listPanel.Font = ((System.Drawing.Font)(resources.GetObject("listPanel.Font")));
		this.listPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listPanel.ImeMode")));
		this.listPanel.Location = ((System.Drawing.Point)(resources.GetObject("listPanel.Location")));
		this.listPanel.Name = "listPanel";
		this.listPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listPanel.RightToLeft")));
		this.listPanel.Size = ((System.Drawing.Size)(resources.GetObject("listPanel.Size")));
		this.listPanel.TabIndex = ((int)(resources.GetObject("listPanel.TabIndex")));
		this.listPanel.Text = resources.GetString("listPanel.Text");
		this.listPanel.Visible = ((bool)(resources.GetObject("listPanel.Visible")));
		// 
		// splitter1
		// 
		this.splitter1.AccessibleDescription = resources.GetString("splitter1.AccessibleDescription");
		this.splitter1.AccessibleName = resources.GetString("splitter1.AccessibleName");
		this.splitter1.Anchor = (System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor"));
		this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
		this.splitter1.Dock = (System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock"));
		this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
		this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
		this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
		this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
		this.splitter1.MinExtra = ((int)(resources.GetObject("splitter1.MinExtra")));
		this.splitter1.MinSize = ((int)(resources.GetObject("splitter1.MinSize")));
		this.splitter1.Name = "splitter1";
		this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
		this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
		this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
		this.splitter1.TabStop = false;
		this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
		// 
		// AuditViewTable
		// 
		this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
		this.AccessibleName = resources.GetString("$this.AccessibleName");
		this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
		this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
		this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
		this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
		this.Controls.Add(this.panel1);
		this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
		this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
		this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
		this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
		this.Name = "AuditViewTable";
		this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
		this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.list_HelpRequested);
		this.panel1.ResumeLayout(false);
		this.listPanel.ResumeLayout(false);
		this.ResumeLayout(false);

	}
		#endregion

		private void list_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			int nColumn = e.Column;
			// Clicking the sorted column again flips the direction; another column starts
			// ascending. Clicking column 2 twice gives direction 1, then -1.
			if (sortColumn == nColumn)
			{
				sortDirection = -sortDirection;
			}
			else
			{
				sortColumn = nColumn;
				sortDirection = 1;
			}

			list.BeginUpdate();
			list.Items.Clear();
			initList(true);
			list.EndUpdate();
		}

		private void list_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem item = list.GetItemAt(e.X, e.Y);

			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				// Only a single left click within the first 17 pixels of a row that has children
				// toggles it; a click elsewhere on the row leaves the state alone.
				if (item != null && e.X < 17 && item.ImageIndex != EMPTY_ICON)
				{
					// Remembered so the view can return to the same scroll position after the rows
					// are rebuilt.
					AuditListItem oldTopItem = auditModel.GetAuditItem(list.TopItem);

					list.BeginUpdate();
					AuditListItem it = auditModel.GetAuditItem(item);
					if (item.ImageIndex == EXPANDED_ICON)
					{
						it.State = ItemState.COLLAPSED;
					}
					else if (item.ImageIndex == COLLAPSED_ICON)
					{
						it.State = ItemState.EXPANDED;
					}
					list.Items.Clear();
					initList(false);
					// Scrolling to the last row first makes the next call scroll back up, so the
					// former top row ends up at the top of the view.
					list.EnsureVisible(list.Items.Count - 1);
					list.EnsureVisible(list.Items.IndexOf(auditModel.GetListItem(oldTopItem)));
					list.EndUpdate();
				}
			}
			else if (e.Button == MouseButtons.Right && e.Clicks == 1)
			{
				// The menu is rebuilt on every right click, since the grouping and the row under
				// the pointer change what it offers.
				contextMenu.MenuItems.Clear();
				VsStyleMenuItem groupMenu = this.AddMenuItem_GroupBy();
				contextMenu.MenuItems.Add(groupMenu);
				groupMenu.Enabled = true;
				
				if (item != null)
				{
					contextAuditItem = auditModel.GetAuditItem(item);
					// Description and source entries appear only for a row that carries an audit
					// message.
					if (contextAuditItem != null && contextAuditItem.AuditMessage != null)
					{
						VsStyleMenuItem i;
						i = new VsStyleMenuItem(SHOW_DESCRIPTION, new EventHandler(ShowDescription));
						contextMenu.MenuItems.Add(i);
						
						i = new VsStyleMenuItem(OPEN_SOURCE, new EventHandler(OpenSource));
						contextMenu.MenuItems.Add(i);
					}
				}
	
				if (list.SelectedItems.Count > 1 || item != null)
				{
					VsStyleMenuItem i = new VsStyleMenuItem(COPY_TO_CLIPBOARD, 
						new EventHandler(CopyToClipboard));
					contextMenu.MenuItems.Add(i);
				}
			}
		}

		private void CopyToClipboard(object sender, System.EventArgs e)
		{
			try
			{
				StringBuilder buf = new StringBuilder();
				// With several rows selected, contextAuditItem is overwritten by each selected row
				// in turn and afterwards holds the last one; with one or none, the right-clicked
				// row is copied.
				if (list.SelectedItems.Count > 1)
				{
					for (int i = 0; i < list.SelectedItems.Count; i++)
					{
						ListViewItem item = list.SelectedItems[i];
						contextAuditItem = auditModel.GetAuditItem(item);
						AddToClipboard(buf);
					}
				}
				else
				{
					AddToClipboard(buf);
				}
				DataObject dataObj= new DataObject(DataFormats.UnicodeText, buf.ToString());
				// Passing true keeps the text on the clipboard after the application exits.
				Clipboard.SetDataObject(dataObj, true);
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{
					Tracer.Trace(Tracer.ERROR, ex);
				} 
			}
		}

		/// <summary>
		/// Appends one block per row, a "Header : value" line for each column, with a "-----" line
		/// between blocks; a row without an audit message adds nothing.
		/// </summary>
		private void AddToClipboard(StringBuilder buf)
		{
			if (contextAuditItem != null && contextAuditItem.AuditMessage != null)
			{
				if (buf.Length > 0)
				{
					buf.Append("-----\r\n");
				}
				for (int j = 0; j < contextAuditItem.Columns; j++)
				{
					string header = auditModel.ColumnModel[j].Header;
					string value = contextAuditItem.GetColumn(j);
					buf.Append(header);
					buf.Append(" : ");
					buf.Append(value);
					buf.Append("\r\n");
				}
			}
		}

		private void ShowDescription(object sender, System.EventArgs e)
		{
			try
			{
				Opener.OpenExplanation(contextAuditItem.AuditMessage, RunModel.Language);
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) 
				{
					Tracer.Trace(Tracer.WARNING, ex);
				} 
			}
		}

		private void OpenSource(object sender, System.EventArgs e)
		{
			try
			{
				Opener.Open(contextAuditItem.AuditMessage);
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{
					Tracer.Trace(Tracer.ERROR, ex);
				} 
			}
		}

		private void list_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				if (list.SelectedItems.Count > 0)
				{
					ListViewItem item = list.SelectedItems[0];
					AuditListItem auditItem = auditModel.GetAuditItem(item);
					if (auditItem.AuditMessage != null)
					{
						Opener.Open(auditItem.AuditMessage);
					}
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{
					Tracer.Trace(Tracer.ERROR, ex);
				} 
			}
		}

		private void list_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter does what a double click does: it opens the source of the first selected row.
			if (e.KeyChar.Equals('\r'))
			{
				list_DoubleClick(null, null);
			}

		}

		/// <summary>
		/// Offers one entry per column except the one already grouped on, and an ungroup entry only
		/// while the tree holds nodes.
		/// </summary>
		private VsStyleMenuItem AddMenuItem_GroupBy()
		{
			VsStyleMenuItem ret = new VsStyleMenuItem(QAResources.GetString("audit.table.group.groupBy"));
			
			VsStyleMenuItem groupItem = null;
			for (int i = 0; i < auditModel.ColumnModel.Count; i++)
			{
				if (i != groupColumn)
				{
					string nameKey = "audit.table.group." + auditModel.ColumnModel[i].Id;
					string name = QAResources.GetString(nameKey);
					groupItem = new VsStyleMenuItem(name, new EventHandler(OnGroupBy));
					ret.MenuItems.Add(groupItem);
				}
			}
			
			if (tree.Nodes.Count > 0)
			{
				groupItem = new VsStyleMenuItem(UNGROUP_ITEM, new EventHandler(OnGroupBy));
				ret.MenuItems.Add(groupItem);
			}
			return ret;
		}

		private void OnGroupBy(object sender, EventArgs e)
		{
			try
			{
				MenuItem item = sender as MenuItem;
				// The clicked entry is matched to a column by its localized text; the ungroup
				// entry matches no column, so groupColumn stays -1 and the view is ungrouped.
				groupColumn = -1;
				groupName = string.Empty;
		
				for (int i = 0; i < auditModel.ColumnModel.Count; i++)
				{
					string nameKey = "audit.table.group." + auditModel.ColumnModel[i].Id;
					string name = QAResources.GetString(nameKey);
					if (name.Equals(item.Text)) 
					{
						groupColumn = i;
						groupName = auditModel.ColumnModel[i].Header;
						break;
					}
				}
				
				OnGroupBy();
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{
					Tracer.Trace(Tracer.ERROR, ex);
				} 
			}
		}

		private void OnGroupBy()
		{
			// Ungrouped: the flat working copy is rebuilt from the original rows and the tree is
			// hidden.
			if (groupColumn == -1) 
			{
				splitter1.Cursor = Cursors.Default;
				groupColumn = -1;
				tree.BeginUpdate();
				tree.Nodes.Clear();
				this.initModel();
				this.initList(true);
				tree.EndUpdate();
				tree.Hide();
				this.AutoScrollMinSize = new Size(0, 0);	
				return;
			}
			
			splitter1.Cursor = Cursors.VSplit;
			tree.BeginUpdate();
			tree.Nodes.Clear();
		
			// Buckets the original rows by their value in the grouping column; SortedList keeps
			// the groups in key order. Rows valued Error, Warning, Error give an Error group of
			// two and a Warning group of one.
			SortedList sortList = new SortedList();
			for (int i = 0; i < originalAuditItems.Count; i++)
			{
				AuditListItem item = originalAuditItems[i];
				System.IComparable value = item.GetValue(groupColumn);
				ArrayList groupList = null;
				if (sortList.ContainsKey(value))
				{
					groupList = sortList[value] as ArrayList;
				}
				else
				{
					groupList = new ArrayList();
					sortList.Add(value, groupList);	
				}
				groupList.Add(item);
			}
					
			// The top node holds copies of every row and each child node holds copies of one
			// group's rows, each list in its own model, so a node's rows are separate objects from
			// any other node's.
			TreeNode parentNode = new TreeNode(groupName);
			tree.Nodes.Add(parentNode);
			auditModel = new AuditListModel(auditModel);
			auditItems = new AuditListItems(auditModel);
			parentNode.Tag = auditItems;	
			AuditListItems rootItems = auditItems;
			
			IList keyList = sortList.GetKeyList();

			for (int i = 0; i < keyList.Count; i++)
			{
				object key = keyList[i];
				ArrayList value = sortList[key] as ArrayList;
				// The node label is the display text of the group's first row, while grouping
				// itself uses the comparable value.
				string nameGroup = ((AuditListItem)value[0]).GetColumn(groupColumn);
				
				TreeNode node = new TreeNode(nameGroup);
				parentNode.Nodes.Add(node);
				auditModel = new AuditListModel(auditModel);
				auditItems = new AuditListItems(auditModel);
				node.Tag = auditItems;
				for (int j = 0; j < value.Count; j++)
				{
					AuditListItem item = value[j] as AuditListItem;
					auditItems.Add(copyItem(item, auditModel));
					rootItems.Add(copyItem(item, rootItems.Model));
				}
			}

			parentNode.Expand();
			// The top node's list, holding every row, is shown first.
			auditItems = parentNode.Tag as AuditListItems;
			auditModel = auditItems.Model;
			initList(true);
			tree.EndUpdate();
			tree.Show();
			tree.Select();
			AutoScrollMinSize = new Size(300, 0);
		}

		/// <summary>
		/// A copy of the item and its child rows in the given model.
		/// </summary>
		private static AuditListItem copyItem(AuditListItem item, AuditListModel model)
		{
			AuditListItem copy = new AuditListItem(item, model);
			for (int c = 0; c < item.Count; c++)
			{
				copy.Add(new AuditListItem(item[c], model));
			}
			return copy;
		}

		private void tree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Each tree node's Tag holds its own list, so selecting a node swaps both the shown
			// rows and the model used to map ListView rows back to audit rows.
			auditItems = e.Node.Tag as AuditListItems;
			auditModel = auditItems.Model;
			initList(true);
		}

		internal void OnRestart()
		{
			try 
			{
				// Nothing is started while an audit is already running or the run has no project.
				if (QAManagerAccess.Manager.isQAinProgress) return;
				
				if (auditRunModel.getSciProject() == null) return;
				
				QAManagerAccess.Manager.RunQADialog(this);
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{
					Tracer.Trace(Tracer.ERROR, "Not catched exception:", e);
				} 
			}
		}

		internal void OnRefresh()
		{
			try
			{
				if (QAManagerAccess.Manager.isQAinProgress)	return;
				
				if (auditRunModel.getSciProject() == null)	return;
				
				// A new factory is built from the same root and its list becomes the run model's
				// list before the audit is queued.
				FactoryAuditModel fQA = new FactoryAuditModel(auditRunModel.Root, true);
				AuditListItems items = fQA.Audits;
				auditRunModel.List = items;
				QAManagerAccess.Manager.RunQA(new PerformQA(auditRunModel, fQA, this, true));
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{
					Tracer.Trace(Tracer.ERROR, "Not catched exception:", e);
				} 
			}
		}

		public bool IsDisposed
		{
			get
			{
				// Reports the flag set in Dispose.
				return controlDisposed;
			}
		}

		internal void OnPrint()
		{
			using (PrintAuditDialog dlg = new PrintAuditDialog(this))
			{
				dlg.ShowDialog(IdeService.Instance.MainIDEWindow);
			}
		}

		internal void OnFix()
		{
			// Runs every automatic fix attached to the audit message of each selected row.
			for (int i = 0; i < list.SelectedItems.Count; i++)
			{
				ListViewItem item  = list.SelectedItems[i];
				AuditListItem auditItem = auditModel.GetAuditItem(item);

				if (auditItem != null)
				{
					foreach (AutoFix fix in auditItem.AuditMessage.AutoFixes)
					{
						fix.fix();
					}
				}
			}
		}

		internal void OnSave()
		{
			using (SaveList dlg = new SaveList(this))
			{
  				dlg.ShowDialog(IdeService.Instance.MainIDEWindow);
			}
		}

		public string SaveDirectory
		{
			get { return saveDirectory; }
			set { saveDirectory = value; }
		}

		public CommonRunModel RunModel
		{
			get { return auditRunModel;	}
		}

		internal AuditListItems CurrentListView
		{
			get{ return auditItems; }
		}

		internal bool isGroupped()
		{
			return groupColumn >= 0;
		}

		internal AuditListItems AllListView
		{
			get
			{
				// Ungrouped, the current list already holds every row. Grouped, rows are gathered
				// from the child group nodes only, so the top node's copies are not added a second
				// time.
				if (groupColumn == -1 || tree.Nodes.Count < 1)
				{
					return CurrentListView;
				}
				TreeNode parentNode = tree.Nodes[0];

				AuditListModel model = new AuditListModel(null);
				AuditListItems items = new AuditListItems(model);
				for (int i = 0; i < parentNode.Nodes.Count; i++)
				{
					AuditListItems groupItems = parentNode.Nodes[i].Tag as AuditListItems;
					for (int j = 0; j < groupItems.Count; j++)
					{
						items.Add(copyItem(groupItems[j], model));
					}
				}

				if (sortColumn >= 0)
				{
					auditItems.Sort(sortColumn, sortDirection);
				}
			
				return items;
			}
		}

		internal AuditListItems SelectedRows
		{
			get
			{
				// Returns copies of the selected rows, with their child rows, in a new model
				// detached from the shown list.
				AuditListModel model = new AuditListModel(null);
				AuditListItems items = new AuditListItems(model);
				for (int i = 0; i < list.SelectedItems.Count; i++)
				{
					ListViewItem item  = list.SelectedItems[i];
					AuditListItem auditItem = auditModel.GetAuditItem(item);
					if (auditItem != null)
					{
						AuditListItem old = new AuditListItem(auditItem, model);
						for (int j = 0; j < auditItem.Count; j++)
						{
							old.Add(new AuditListItem(auditItem[j], model));
						}
						items.Add(old);
					}
				}

				if (sortColumn >= 0)
				{
					auditItems.Sort(sortColumn, sortDirection);
				}
			
				return items;
			}
		}

		public void setEnableToolBoxDelegate(EnableButton eb)
		{
			toolBoxCallBack = eb;
			updateToolBox();
		}

		private void updateToolBox()
		{
			if (toolBoxCallBack != null)
			{
				// Print needs rows and at least one installed printer; Save needs rows; Restart
				// and Refresh need a root; Fix and RefreshViolations are always reported as
				// disabled here.
				toolBoxCallBack("Print", 
					originalAuditItems.Count > 0 && System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0);
				toolBoxCallBack("Save", originalAuditItems.Count > 0);		
				toolBoxCallBack("Restart", auditRunModel.Root != null);
				toolBoxCallBack("Refresh", auditRunModel.Root != null);
				toolBoxCallBack("Fix", false);
				toolBoxCallBack("RefreshViolations", false);

			}
		}

		private void list_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Shows the context help topic through the IDE help service when that service is
			// available; the tree, the list and the control all route F1 here.
			IOTAHelpServices hs = (IOTAHelpServices)ElreviaIDE.GetService(typeof(IOTAHelpServices));
			if (hs != null) 
			{
				hs.ShowContextHelp(13830);
			}
		}
	}
}
