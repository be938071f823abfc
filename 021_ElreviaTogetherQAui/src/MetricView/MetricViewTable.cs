using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using com.elrevia.sapient.core.metric;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.UI;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.Core.TreeModel;
using Elrevia.Together.QAui.Gate;
using Elrevia.Together.QAui.QADialog;

namespace Elrevia.Together.QAui.MetricView
{
	/// <summary>
	/// Metric results panel: the tree of measured elements (project, namespaces, classes, methods)
	/// on the left, and on the right one row per element under the selected node with a column per
	/// metric. The toolbar filters the rows by element kind and switches between the node's
	/// children and all its descendants.
	/// </summary>
	internal class MetricViewTable : System.Windows.Forms.UserControl, IViewQA
	{
		private MetricRunModel metricRunModel;
		private string saveDirectory;
		private bool controlDisposed = false;
		private EnableButton toolBoxCallBack = null;

		private int sortColumn = 0;
		private int sortDirection = 1;
		private bool expandAll = false;
		private Hashtable hiddenTypes = new Hashtable();
		private MetricTreeItem contextItem;
		private int contextColumn = -1;

		private TreeView tree;
		private ListView list;
		private Splitter splitter;
		private ImageList imageList;
		private ContextMenu contextMenu;

		private static string SHOW_KIVIAT = QAResources.GetString("metric.table.show_kiviat");
		private static string SHOW_BAR = QAResources.GetString("metric.table.show_bar");
		private static string OPEN_SOURCE = QAResources.GetString("audit.table.open_source");

		internal MetricViewTable(MetricRunModel model)
		{
			this.metricRunModel = model;

			IdeService.Instance.InitLocale();

			InitializeComponent();
			initModel();
		}

		private void InitializeComponent()
		{
			this.imageList = new ImageList();
			this.tree = new TreeView();
			this.splitter = new Splitter();
			this.list = new ListView();
			this.contextMenu = new ContextMenu();
			// Namespace, class, method and project, in NodeType order; blank placeholders.
			this.imageList.ImageSize = new Size(16, 16);
			for (int i = 0; i < 4; i++)
			{
				this.imageList.Images.Add(new Bitmap(16, 16));
			}
			this.tree.Dock = DockStyle.Left;
			this.tree.Width = 250;
			this.tree.HideSelection = false;
			this.tree.ImageList = this.imageList;
			this.tree.AfterSelect += new TreeViewEventHandler(this.tree_AfterSelect);
			this.splitter.Dock = DockStyle.Left;
			this.list.Dock = DockStyle.Fill;
			this.list.View = View.Details;
			this.list.FullRowSelect = true;
			this.list.HideSelection = false;
			this.list.SmallImageList = this.imageList;
			this.list.ContextMenu = this.contextMenu;
			this.list.ColumnClick += new ColumnClickEventHandler(this.list_ColumnClick);
			this.list.DoubleClick += new EventHandler(this.list_DoubleClick);
			this.list.MouseUp += new MouseEventHandler(this.list_MouseUp);
			this.Controls.Add(this.list);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.tree);
			this.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Must be the last call on this instance.
		/// </summary>
		internal void cleanup()
		{
			list.Items.Clear();
			list.Columns.Clear();
			tree.Nodes.Clear();
			Dispose(true);
			metricRunModel = null;
		}

		protected override void Dispose(bool disposing)
		{
			controlDisposed = true;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Shows the results of a new run in this view, keeping its filters.
		/// </summary>
		public void Refresh(CommonRunModel model)
		{
			this.metricRunModel = model as MetricRunModel;
			initModel();
			updateToolBox();
		}

		private void initModel()
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();
			list.Columns.Clear();
			MetricTreeItems items = metricRunModel.List;
			if (items != null)
			{
				TreeNode root = items.createTree();
				tree.Nodes.Add(root);
				list.Columns.Add(QAResources.GetString("metric.table.column.name"), 250, HorizontalAlignment.Left);
				MetricTreeModel model = items.Model;
				for (int i = 0; i < model.MetricCount; i++)
				{
					list.Columns.Add(model.getMetric(i).getDescriptor().Id, 60, HorizontalAlignment.Right);
				}
				root.Expand();
				tree.SelectedNode = root;
			}
			tree.EndUpdate();
			initList();
		}

		/// <summary>
		/// Fills the list from the selected node: the node itself and its children, or all its
		/// descendants when the expand filter is on, leaving out the kinds filtered off.
		/// </summary>
		private void initList()
		{
			list.BeginUpdate();
			list.ListViewItemSorter = null;
			list.Items.Clear();
			TreeNode node = tree.SelectedNode;
			if (node != null)
			{
				ArrayList rows = new ArrayList();
				addRow(node as MetricTreeItem, rows);
				addChildren(node, rows);
				for (int i = 0; i < rows.Count; i++)
				{
					list.Items.Add(((MetricTreeItem)rows[i]).getListViewItem());
				}
			}
			list.ListViewItemSorter = new MetricItemComparator(sortColumn, sortDirection);
			list.EndUpdate();
		}

		private void addChildren(TreeNode node, ArrayList rows)
		{
			foreach (TreeNode child in node.Nodes)
			{
				addRow(child as MetricTreeItem, rows);
				if (expandAll)
				{
					addChildren(child, rows);
				}
			}
		}

		private void addRow(MetricTreeItem item, ArrayList rows)
		{
			if (item != null && !hiddenTypes.ContainsKey(item.ElementType))
			{
				rows.Add(item);
			}
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			initList();
		}

		private void list_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// A second click on the same column reverses the order.
			if (e.Column == sortColumn)
			{
				sortDirection = -sortDirection;
			}
			else
			{
				sortColumn = e.Column;
				sortDirection = 1;
			}
			list.ListViewItemSorter = new MetricItemComparator(sortColumn, sortDirection);
		}

		private void list_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				if (list.SelectedItems.Count > 0)
				{
					MetricTreeItem item = list.SelectedItems[0].Tag as MetricTreeItem;
					if (item != null && item.Subject != null)
					{
						Opener.Open(item.Subject);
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

		/// <summary>
		/// The menu is rebuilt on every right click: the Kiviat chart of the row under the cursor,
		/// and the bar chart of the metric column under it.
		/// </summary>
		private void list_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			contextMenu.MenuItems.Clear();
			ListViewHitTestInfo hit = list.HitTest(e.X, e.Y);
			contextItem = hit.Item != null ? hit.Item.Tag as MetricTreeItem : null;
			contextColumn = hit.Item != null && hit.SubItem != null ? hit.Item.SubItems.IndexOf(hit.SubItem) : -1;
			if (contextItem != null)
			{
				contextMenu.MenuItems.Add(new VsStyleMenuItem(SHOW_KIVIAT, new EventHandler(ShowKiviat)));
				if (contextColumn > 0)
				{
					contextMenu.MenuItems.Add(new VsStyleMenuItem(SHOW_BAR, new EventHandler(ShowBar)));
				}
				if (contextItem.Subject != null)
				{
					contextMenu.MenuItems.Add(new VsStyleMenuItem(OPEN_SOURCE, new EventHandler(OpenSource)));
				}
			}
		}

		private void OpenSource(object sender, EventArgs e)
		{
			try
			{
				Opener.Open(contextItem.Subject);
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		private void ShowKiviat(object sender, EventArgs e)
		{
			string fileName = chartFileName(contextItem.Text, Elrevia.Together.InternalAPI.QA.QADocumentExtension.KIVIAT_CHART);
			if (new KiviatChartSaver(contextItem).CreateDocument(fileName, true))
			{
				Opener.OpenDiagram(fileName);
			}
		}

		private void ShowBar(object sender, EventArgs e)
		{
			IMetricResult[] results = ColumnResults(contextColumn - 1, contextItem);
			string fileName = chartFileName(list.Columns[contextColumn].Text, Elrevia.Together.InternalAPI.QA.QADocumentExtension.BAR_CHART);
			if (new BarChartSaver(results).CreateDocument(fileName, true))
			{
				Opener.OpenDiagram(fileName);
			}
		}

		/// <summary>
		/// The results of metric i for the rows shown, in their order on screen but the clicked
		/// row's first: the bar chart charts the rows of its first result's kind.
		/// </summary>
		internal IMetricResult[] ColumnResults(int i, MetricTreeItem clicked)
		{
			ArrayList rows = CurrentListView;
			IMetricResult[] results = new IMetricResult[rows.Count];
			int c = clicked != null && clicked.getMetricResult(i) != null ? rows.IndexOf(clicked) : -1;
			for (int r = 0; r < rows.Count; r++)
			{
				results[r < c ? r + 1 : r == c ? 0 : r] = ((MetricTreeItem)rows[r]).getMetricResult(i);
			}
			return results;
		}

		private string chartFileName(string name, string extension)
		{
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				name = name.Replace(c, '_');
			}
			return FolderGate.GetInstance().getProjectRootFolder(metricRunModel.getSciProject()) + "\\QA\\" + name + "." + extension;
		}

		internal void OnRestart()
		{
			try
			{
				// Nothing happens while a run is in progress or when there is no project.
				if (QAManagerAccess.Manager.isQAinProgress) return;

				if (metricRunModel.getSciProject() == null) return;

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
				if (QAManagerAccess.Manager.isQAinProgress) return;

				if (metricRunModel.getSciProject() == null) return;

				// The run model gets a fresh listener before the run starts, so the run fills it.
				FactoryMetricModel fQA = new FactoryMetricModel(metricRunModel.Root, true);
				metricRunModel.List = fQA.Metrics;
				QAManagerAccess.Manager.RunQA(new PerformQA(metricRunModel, fQA, this, false));
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, "Not catched exception:", e);
				}
			}
		}

		internal void OnSave()
		{
			using (SaveMetric dlg = new SaveMetric(this))
			{
				dlg.ShowDialog(IdeService.Instance.MainIDEWindow);
			}
		}

		/// <summary>
		/// Shows or hides the rows of one element kind: "Namespace", "Class" or "Method".
		/// </summary>
		internal void OnSetFilter(string kind, bool visible)
		{
			NodeType type = "Namespace".Equals(kind) ? NodeType.NAMESPACE
				: "Class".Equals(kind) ? NodeType.CLASS
				: "Method".Equals(kind) ? NodeType.METHOD : NodeType.UNKNOWN;
			if (visible)
			{
				hiddenTypes.Remove(type);
			}
			else
			{
				hiddenTypes[type] = type;
			}
			initList();
		}

		internal void OnExpandFilter(bool expand)
		{
			expandAll = expand;
			initList();
		}

		public bool IsDisposed
		{
			get { return controlDisposed; }
		}

		public string SaveDirectory
		{
			get { return saveDirectory; }
			set { saveDirectory = value; }
		}

		public CommonRunModel RunModel
		{
			get { return metricRunModel; }
		}

		internal MetricRunModel MetricRunModel
		{
			get { return metricRunModel; }
		}

		/// <summary>
		/// The MetricTreeItem of every row shown, in screen order.
		/// </summary>
		internal ArrayList CurrentListView
		{
			get
			{
				ArrayList rows = new ArrayList();
				foreach (ListViewItem item in list.Items)
				{
					rows.Add(item.Tag);
				}
				return rows;
			}
		}

		internal ArrayList SelectedRows
		{
			get
			{
				ArrayList rows = new ArrayList();
				foreach (ListViewItem item in list.SelectedItems)
				{
					rows.Add(item.Tag);
				}
				return rows;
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
				toolBoxCallBack("Save", list.Items.Count > 0);
				toolBoxCallBack("Restart", metricRunModel.Root != null);
				toolBoxCallBack("Refresh", metricRunModel.Root != null);
			}
		}
	}
}
