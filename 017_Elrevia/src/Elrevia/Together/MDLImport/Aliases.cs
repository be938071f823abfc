/*
 * Shows a fixed-size dialog where the user picks a folder for each alias name. The constructor
 * takes the caller's ArrayList, whose entries are object[] with the alias at index 0. It builds a
 * two-column table of alias and path, with every path starting empty, and binds it to the grid
 * through a DataView that forbids adding or deleting rows. Clicking a path cell opens a folder
 * browser, and the chosen folder is written into that row. OK overwrites each list entry in place
 * with {alias, path}, and GetAliases hands the same list back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Elrevia.Together.MDLImport
{

    public class Aliases : Form
    {
        /// <summary>
        /// The caller's own list, not a copy: okButton_Click replaces its entries, and Cancel
        /// leaves them untouched.
        /// </summary>
        private System.Collections.ArrayList myAliases = null;
        private System.Data.DataTable myDataTable = null;
        private System.Data.DataColumn pathColumn;
        private System.Windows.Forms.DataGrid aliasesGrid;
        private System.Windows.Forms.Button	okButton;
        private System.Windows.Forms.Button	cancelButton;
        private System.ComponentModel.Container components = null;

        public Aliases(System.Collections.ArrayList aliases)
        {
            myAliases = aliases;

            this.InitializeComponent();
            // Set after InitializeComponent because it depends on the grid width loaded from
            // resources; it splits that width between the two columns, e.g. a width of 570 gives
            // 570 / 2 - 20 = 265 per column.
            this.aliasesGrid.PreferredColumnWidth = (this.aliasesGrid.Width / 2) - 20;

            // setam header-ul cu resurse
            myDataTable = new System.Data.DataTable();

            DataColumn aliasColumn = new System.Data.DataColumn();
            aliasColumn.DataType = System.Type.GetType("System.String");
            // Column names come from resource strings, and rows are later indexed by the same
            // lookups, so both keys must resolve to distinct names.
            aliasColumn.ColumnName = MDLImportModule.getString("MDLImportAlias.alias");
            this.myDataTable.Columns.Add(aliasColumn);

            pathColumn = new System.Data.DataColumn();
            pathColumn.DataType = System.Type.GetType("System.String");
            pathColumn.ColumnName = MDLImportModule.getString("MDLImportAlias.path");
            // Read-only so the path cannot be typed in; only aliasesGrid_MouseDown sets it, by
            // briefly lifting this flag.
            pathColumn.ReadOnly = true;
            myDataTable.Columns.Add(pathColumn);

            for (int i = 0; i < myAliases.Count; i++)
            {
                System.Data.DataRow row = myDataTable.NewRow();
                row[MDLImportModule.getString("MDLImportAlias.alias")] = (myAliases[i] as object[])[0] as string;
                // Every path starts as an empty string, whatever index 1 of the input entry holds.
                row[MDLImportModule.getString("MDLImportAlias.path")] = "";
                myDataTable.Rows.Add(row);
            }

            System.Data.DataView view = new DataView(myDataTable);
            // With no adds or deletes, row i stays paired with myAliases[i], which okButton_Click
            // relies on when it copies by index.
            view.AllowDelete = false;
            view.AllowNew = false;
            this.aliasesGrid.SetDataBinding(view, "");
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Aliases));
            this.aliasesGrid = new System.Windows.Forms.DataGrid();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.aliasesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // aliasesGrid
            // 
            this.aliasesGrid.AccessibleDescription = resources.GetString("aliasesGrid.AccessibleDescription");
            this.aliasesGrid.AccessibleName = resources.GetString("aliasesGrid.AccessibleName");
            this.aliasesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("aliasesGrid.Anchor")));
            this.aliasesGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aliasesGrid.BackgroundImage")));
            this.aliasesGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("aliasesGrid.CaptionFont")));
            this.aliasesGrid.CaptionText = resources.GetString("aliasesGrid.CaptionText");
            this.aliasesGrid.CaptionVisible = false;
            this.aliasesGrid.DataMember = "";
            this.aliasesGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("aliasesGrid.Dock")));
            this.aliasesGrid.Enabled = ((bool)(resources.GetObject("aliasesGrid.Enabled")));
            this.aliasesGrid.Font = ((System.Drawing.Font)(resources.GetObject("aliasesGrid.Font")));
            this.aliasesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.aliasesGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("aliasesGrid.ImeMode")));
            this.aliasesGrid.Location = ((System.Drawing.Point)(resources.GetObject("aliasesGrid.Location")));
            this.aliasesGrid.Name = "aliasesGrid";
            this.aliasesGrid.PreferredColumnWidth = 265;
            this.aliasesGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("aliasesGrid.RightToLeft")));
            this.aliasesGrid.Size = ((System.Drawing.Size)(resources.GetObject("aliasesGrid.Size")));
            this.aliasesGrid.TabIndex = ((int)(resources.GetObject("aliasesGrid.TabIndex")));
            this.aliasesGrid.Visible = ((bool)(resources.GetObject("aliasesGrid.Visible")));
            this.aliasesGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.aliasesGrid_MouseDown);
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = resources.GetString("okButton.AccessibleDescription");
            this.okButton.AccessibleName = resources.GetString("okButton.AccessibleName");
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okButton.Anchor")));
            this.okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okButton.BackgroundImage")));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("okButton.Dock")));
            this.okButton.Enabled = ((bool)(resources.GetObject("okButton.Enabled")));
            this.okButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("okButton.FlatStyle")));
            this.okButton.Font = ((System.Drawing.Font)(resources.GetObject("okButton.Font")));
            this.okButton.Image = ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
            this.okButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.ImageAlign")));
            this.okButton.ImageIndex = ((int)(resources.GetObject("okButton.ImageIndex")));
            this.okButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("okButton.ImeMode")));
            this.okButton.Location = ((System.Drawing.Point)(resources.GetObject("okButton.Location")));
            this.okButton.Name = "okButton";
            this.okButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("okButton.RightToLeft")));
            this.okButton.Size = ((System.Drawing.Size)(resources.GetObject("okButton.Size")));
            this.okButton.TabIndex = ((int)(resources.GetObject("okButton.TabIndex")));
            this.okButton.Text = resources.GetString("okButton.Text");
            this.okButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.TextAlign")));
            this.okButton.Visible = ((bool)(resources.GetObject("okButton.Visible")));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = resources.GetString("cancelButton.AccessibleDescription");
            this.cancelButton.AccessibleName = resources.GetString("cancelButton.AccessibleName");
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cancelButton.Anchor")));
            this.cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelButton.BackgroundImage")));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cancelButton.Dock")));
            this.cancelButton.Enabled = ((bool)(resources.GetObject("cancelButton.Enabled")));
            this.cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cancelButton.FlatStyle")));
            this.cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("cancelButton.Font")));
            this.cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelButton.Image")));
            this.cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.ImageAlign")));
            this.cancelButton.ImageIndex = ((int)(resources.GetObject("cancelButton.ImageIndex")));
            this.cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cancelButton.ImeMode")));
            this.cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("cancelButton.Location")));
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cancelButton.RightToLeft")));
            this.cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("cancelButton.Size")));
            this.cancelButton.TabIndex = ((int)(resources.GetObject("cancelButton.TabIndex")));
            this.cancelButton.Text = resources.GetString("cancelButton.Text");
            this.cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.TextAlign")));
            this.cancelButton.Visible = ((bool)(resources.GetObject("cancelButton.Visible")));
            // 
            // Aliases
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.aliasesGrid);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "Aliases";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            ((System.ComponentModel.ISupportInitialize)(this.aliasesGrid)).EndInit();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);

        }
        #endregion

        /// <summary>
        /// Runs before the dialog closes with OK, because the button's DialogResult is OK; a row
        /// whose folder was never chosen yields an empty path.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < myAliases.Count; i++)
            {
                DataRow row = this.myDataTable.Rows[i];
                string alias = row[MDLImportModule.getString("MDLImportAlias.alias")] as string;
                string path = row[MDLImportModule.getString("MDLImportAlias.path")] as string;
                myAliases[i] = new object[] { alias, path };
            }
        }

        /// <summary>
        /// Returns the Aliases array list
        /// </summary>
        /// <returns>An ArrayList</returns>
        public System.Collections.ArrayList GetAliases()
        {
            return this.myAliases;
        }

        /// <summary>
        /// Reacts only to a hit on a cell in column 1, the path column; info.Row indexes the bound
        /// DataView.
        /// </summary>
        private void aliasesGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DataGrid grid=sender as DataGrid;
            System.Windows.Forms.DataGrid.HitTestInfo info = grid.HitTest(e.X,e.Y);            
            if(info.Column==1 && info.Type==System.Windows.Forms.DataGrid.HitTestType.Cell) 
            {
                System.Data.DataRow row= ((System.Data.DataView)grid.DataSource)[info.Row].Row;
                System.Windows.Forms.FolderBrowserDialog selectFolder=new FolderBrowserDialog();
                selectFolder.ShowNewFolderButton=false;
                selectFolder.Description = MDLImportModule.getString("MDLImportAlias.AddFolder");
                if(selectFolder.ShowDialog()==DialogResult.OK)
                {
                    string selectedDir=selectFolder.SelectedPath;
                    if(selectedDir!=null)
                    {
                        // DataRow assignment throws ReadOnlyException on a read-only column, so
                        // the flag is lifted only for this one write.
                        this.pathColumn.ReadOnly = false;
                        row[MDLImportModule.getString("MDLImportAlias.path")] = selectedDir;
                        this.pathColumn.ReadOnly = true;
                    }
                }
            }
        }
    }
}
