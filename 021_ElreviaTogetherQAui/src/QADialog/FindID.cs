/*
 * Provides a modal dialog that locates an audit item in a two-level tree by its ID. Each edit of
 * the text box rebuilds a list of every item whose ID starts with the typed text, ignoring case.
 * The find button is enabled only on an exact match or a row selection. Find, or a double-click on
 * a row, walks the same tree and selects the first node whose ID equals the text. It then scrolls
 * that node into view and sets DialogResult to OK, or shows a warning and leaves the dialog open.
 */
namespace Elrevia.Together.QAui.QADialog
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    public class FindID : Form
    {
        private Button btn_find;
        private Button btn_cancel;
        private Label label1;
        private System.Windows.Forms.TextBox fld_id;
        private System.Windows.Forms.TreeView tree;
        private System.ComponentModel.Container components = null;
        private ColumnHeader columnID;
        private ColumnHeader columnName;
        private ListView matchList;
        /// <summary>
        /// Prefix added to resource keys such as "find.dialog" and "notfound.message", so the
        /// caller picks which set of texts the dialog shows.
        /// </summary>
        private String what;

        public FindID(System.Windows.Forms.TreeView tree, string what)
        {
            Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
            
            InitializeComponent();
    
            this.what = what;
            this.Text = QAResources.GetString(what + "find.dialog");
            this.label1.Text = QAResources.GetString(what + "find.plugin");

            this.tree = tree;
            // An empty prefix matches every ID, so the list starts with all items; find stays
            // disabled unless some item has an empty ID.
            fillList("");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindID));
            this.btn_find = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.fld_id = new System.Windows.Forms.TextBox();
            this.matchList = new System.Windows.Forms.ListView();
            this.columnID = new System.Windows.Forms.ColumnHeader();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btn_find
            // 
            resources.ApplyResources(this.btn_find, "btn_find");
            this.btn_find.Name = "btn_find";
            this.btn_find.Click += new System.EventHandler(this.btn_find_Click);
            // 
            // btn_cancel
            // 
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Name = "btn_cancel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // fld_id
            // 
            resources.ApplyResources(this.fld_id, "fld_id");
            this.fld_id.Name = "fld_id";
            this.fld_id.TextChanged += new System.EventHandler(this.fld_id_TextChanged);
            // 
            // matchList
            // 
            resources.ApplyResources(this.matchList, "matchList");
            this.matchList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnID,
            this.columnName});
            this.matchList.FullRowSelect = true;
            this.matchList.GridLines = true;
            this.matchList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.matchList.HideSelection = false;
            this.matchList.MultiSelect = false;
            this.matchList.Name = "matchList";
            this.matchList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.matchList.UseCompatibleStateImageBehavior = false;
            this.matchList.View = System.Windows.Forms.View.Details;
            this.matchList.SelectedIndexChanged += new System.EventHandler(this.matchList_SelectedIndexChanged);
            this.matchList.DoubleClick += new System.EventHandler(this.matchList_DoubleClick);
            this.matchList.Enter += new System.EventHandler(this.matchList_Enter);
            // 
            // columnID
            // 
            resources.ApplyResources(this.columnID, "columnID");
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // FindID
            // 
            this.AcceptButton = this.btn_find;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btn_cancel;
            this.Controls.Add(this.matchList);
            this.Controls.Add(this.fld_id);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_find);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindID";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

            ldr.ResourceLoader.load_resources(this);            
        }

        private void btn_find_Click(object sender, System.EventArgs e)
        {
            try {
                // A selected row takes priority over the typed text; SubItems[0] is the ID column.
                if (matchList.SelectedItems.Count == 1) {
                    string s = matchList.SelectedItems[0].SubItems[0].Text.ToLower();
                    find(s);
                } else {
                    find(fld_id.Text.Trim().ToLower());
                }
            } catch(Exception ee) {
                // Errors are only traced when debug tracing is on; the user sees nothing.
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ee);
            }
        }

        private void find(string id)
        {
            // go through nodes and find "id"
            for (int i = 0; i < tree.Nodes.Count; i++) {
                // Expects every top-level node to be a group whose children carry AuditItem tags;
                // a node of another type makes a cast null and throws, which the calling handler
                // catches.
                MyTreeNode groupNode = tree.Nodes[i] as MyTreeNode;
                for (int j = 0; j < groupNode.Nodes.Count; j++) {
                    MyTreeNode n = groupNode.Nodes[j] as MyTreeNode;
                    Elrevia.Together.QAui.Core.Registry.AuditItem item = n.Tag
                        as Elrevia.Together.QAui.Core.Registry.AuditItem;
                    // The caller passes id already lower-cased, so this is a case-insensitive
                    // equality; the first match in tree order wins.
                    if (item != null && item.Id.ToLower().Equals(id)) {
                        // found it
                        tree.BeginUpdate();
                        tree.SelectedNode = n;
                        tree.SelectedNode.EnsureVisible();
                        tree.EndUpdate();
                        DialogResult = DialogResult.OK;
                        return;
                    }
                }
            }

            // Reached only when nothing matched; DialogResult is left unchanged, so the user can
            // try again.
            string m = QAResources.GetString(what + "notfound.message", id);
            string c = QAResources.GetString(what + "notfound.caption");
            MessageBox.Show(m, c, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void fillList(string id)
        {
                matchList.BeginUpdate();
                matchList.Items.Clear();

                bool match = false;
            
                // iterate over model tree, find elements
                for (int i = 0; i < tree.Nodes.Count; i++) {
                    MyTreeNode groupNode = tree.Nodes[i] as MyTreeNode;
                    for (int j = 0; j < groupNode.Nodes.Count; j++) {
                        MyTreeNode n = groupNode.Nodes[j] as MyTreeNode;
                        Elrevia.Together.QAui.Core.Registry.AuditItem item = n.Tag
                            as Elrevia.Together.QAui.Core.Registry.AuditItem;
                        if (item != null) {
                            string s = item.Id;
                            // Prefix test on the lower-cased ID, e.g. typed "ab" keeps "ABC-1" and
                            // "ab2" but drops "xab".
                            if (s.ToLower().StartsWith(id)) {
                                ListViewItem lvi = new ListViewItem(new String[] {s, n.Text});
                                
                                matchList.Items.Add(lvi);
                                // Only an exact ID enables find: with only "abc" present, typing
                                // "ab" lists it but leaves the button disabled.
                                if (item.Id.ToLower().Equals(id)) {
                                    match = true;
                                }
                            }
                        }
                    }
                }
                
                matchList.EndUpdate();
                // Selecting a row later can still enable the button through
                // matchList_SelectedIndexChanged.
                btn_find.Enabled = match;
                matchList.Invalidate();
       }

        private void matchList_DoubleClick(object sender, System.EventArgs e)
        {
            try {
                if (matchList.SelectedItems.Count == 1) {
                    string s = matchList.SelectedItems[0].SubItems[0].Text.ToLower();
                    // look for id
                    find(s);
                }
            } catch(Exception ee) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ee);
            }
        }

        private void fld_id_TextChanged(object sender, System.EventArgs e)
        {
            try {
                fillList(fld_id.Text.Trim().ToLower());
            } catch(Exception ee) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ee);
            }
        }

        private void matchList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try {
                if (matchList.SelectedItems.Count == 1) {
                    // Any selected row enables find, even when the typed text is only a prefix;
                    // clearing the selection does not disable it here.
                    btn_find.Enabled = true;
                }
            } catch(Exception ee) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ee);
            }
        }

        private void matchList_Enter(object sender, System.EventArgs e)
        {
            try {
                if (matchList.SelectedItems.Count != 1 && matchList.Items.Count > 0) {
                    // The list is sorted ascending, so entering it selects the lowest ID, which
                    // also fires SelectedIndexChanged and enables find.
                    matchList.Items[0].Selected = true;
                }
            } catch(Exception ee) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ee);
            }
        }

    }
}
