/*
 * Modal Windows Forms dialog that edits the ordered list of operators, each with an argument
 * string, held by a combined fragment entity in the model. EditValue loads the fragment's
 * operator-holder child entities into a two-column list view and shows the dialog. Only when the
 * dialog closes with OK does it delete the existing holders and create one new holder per row, in
 * list order. Rows hold localized operator names, which the helper class maps to and from
 * persistent names on load and save. Selecting a row fills the combo box and argument box, and
 * their change handlers write edits back into that row.
 */
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    /// <summary>
    /// Interaction operators editor.
    /// </summary>
    public class CombinedFragmentOperatorsEditor : System.Windows.Forms.Form, IExternalPropertyEditor
    {
        #region Class Data

        private System.Windows.Forms.Button doneBt;
        private System.Windows.Forms.Button upBt;
        private System.Windows.Forms.Button downBt;
        private System.Windows.Forms.Button addBt;
        private System.Windows.Forms.Button removeBt;
        /// <summary>
        /// Working copy of the operators: column 0 holds the localized operator name and column 1
        /// the argument text. The model is only written from this list after OK.
        /// </summary>
        private System.Windows.Forms.ListView myTable;
        private System.Windows.Forms.ColumnHeader operatorColumn;
        private System.Windows.Forms.ColumnHeader argumentsColumn;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.ComboBox combo;
        private System.Windows.Forms.TextBox argEdit;

        /// <summary>
        /// Model entity whose operator-holder children are read on load and replaced on save; on
        /// save it is also cast to PropertyCache.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Model.Elements.Entity myCombinedFragment;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button cancelBt;
        private IResProvider myResProvider;
        /// <summary>
        /// True only while ShowDialog runs inside EditValue, including when it exits by exception.
        /// </summary>
        private bool myModalEditorActive;

        
        #endregion

        public CombinedFragmentOperatorsEditor(Entity combinedFragment)
        {
            // InitializeComponent must run first because it creates the combo box that
            // fillComboItems fills.
            InitializeComponent();
            myResProvider = ResourcesAccess.ResManager.CallerResourceProvider();
            
            myCombinedFragment = combinedFragment;

            fillComboItems();
        }

        #region IExternalPropertyEditor membres

        /// <summary>
        /// Returns the editor identificator.
        /// </summary>
        public string Id
        {
            get { return "$interaction20.editor.combinedFragment.operators"; }
        }

        public PropertyEditorType EditorType
        {
            get
            {
                // Declares that this editor is shown as an external modal dialog.
                return PropertyEditorType.EXTERNAL_MODAL_DIALOG;
            }
        }

        public IPropertyValueConverter Converter
        {
            get
            {
                // No converter is supplied because EditValue writes to the model itself instead of
                // returning a string.
                return null;
            }
        }

        public IPropertyValidator Validator
        {
            get
            {
                return null;
            }
        }

        public bool IsModalEditorActive
        {
            get { return myModalEditorActive; }
            protected set { myModalEditorActive = value; }
        }

        /// <summary>
        /// Extenal editor service implementation.
        /// Here we show up a modal dialog.
        /// </summary>
        /// <param name="val">Old value. Not used in this implementation</param>
        /// <returns>Always <code>null</code>; the model is updated directly</returns>
        public string EditValue(string val)
        {
            // The table is rebuilt from the model on every call, so edits left from a cancelled
            // earlier showing are discarded.
            initFromCombinedFragment();
            //
            IsModalEditorActive = true;
            // The finally block resets the active flag even if ShowDialog or the model update
            // throws.
            try
            {
                // doneBt carries DialogResult.OK and cancelBt carries Cancel, so Cancel or closing
                // the window leaves the model untouched.
                if (ShowDialog() == DialogResult.OK)
                {
                    updateCombinedFragmentOperators();
                }
            }
            finally
            {
                IsModalEditorActive = false;
            }
            // Always returns null because the result lives in the model, not in the returned
            // value.
            return null;
        }
        #endregion

        /// <summary>
        /// Releases the ressources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; the child controls are handled by
            // the base Form disposal.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// GUI configuration
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CombinedFragmentOperatorsEditor));
            this.doneBt = new System.Windows.Forms.Button();
            this.myTable = new System.Windows.Forms.ListView();
            this.operatorColumn = new System.Windows.Forms.ColumnHeader();
            this.argumentsColumn = new System.Windows.Forms.ColumnHeader();
            this.upBt = new System.Windows.Forms.Button();
            this.downBt = new System.Windows.Forms.Button();
            this.addBt = new System.Windows.Forms.Button();
            this.removeBt = new System.Windows.Forms.Button();
            this.combo = new System.Windows.Forms.ComboBox();
            this.argEdit = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cancelBt = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // doneBt
            // 
            this.doneBt.AccessibleDescription = resources.GetString("doneBt.AccessibleDescription");
            this.doneBt.AccessibleName = resources.GetString("doneBt.AccessibleName");
            this.doneBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("doneBt.Anchor")));
            this.doneBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("doneBt.BackgroundImage")));
            this.doneBt.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.doneBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("doneBt.Dock")));
            this.doneBt.Enabled = ((bool)(resources.GetObject("doneBt.Enabled")));
            this.doneBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("doneBt.FlatStyle")));
            this.doneBt.Font = ((System.Drawing.Font)(resources.GetObject("doneBt.Font")));
            this.doneBt.Image = ((System.Drawing.Image)(resources.GetObject("doneBt.Image")));
            this.doneBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("doneBt.ImageAlign")));
            this.doneBt.ImageIndex = ((int)(resources.GetObject("doneBt.ImageIndex")));
            this.doneBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("doneBt.ImeMode")));
            this.doneBt.Location = ((System.Drawing.Point)(resources.GetObject("doneBt.Location")));
            this.doneBt.Name = "doneBt";
            this.doneBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("doneBt.RightToLeft")));
            this.doneBt.Size = ((System.Drawing.Size)(resources.GetObject("doneBt.Size")));
            this.doneBt.TabIndex = ((int)(resources.GetObject("doneBt.TabIndex")));
            this.doneBt.Text = resources.GetString("doneBt.Text");
            this.doneBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("doneBt.TextAlign")));
            this.doneBt.Visible = ((bool)(resources.GetObject("doneBt.Visible")));
            // 
            // myTable
            // 
            this.myTable.AccessibleDescription = resources.GetString("myTable.AccessibleDescription");
            this.myTable.AccessibleName = resources.GetString("myTable.AccessibleName");
            this.myTable.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.myTable.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("myTable.Alignment")));
            this.myTable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myTable.Anchor")));
            this.myTable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myTable.BackgroundImage")));
            this.myTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.operatorColumn,
                                                                                      this.argumentsColumn});
            this.myTable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myTable.Dock")));
            this.myTable.Enabled = ((bool)(resources.GetObject("myTable.Enabled")));
            this.myTable.Font = ((System.Drawing.Font)(resources.GetObject("myTable.Font")));
            this.myTable.FullRowSelect = true;
            this.myTable.GridLines = true;
            this.myTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.myTable.HideSelection = false;
            this.myTable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myTable.ImeMode")));
            this.myTable.LabelEdit = true;
            this.myTable.LabelWrap = ((bool)(resources.GetObject("myTable.LabelWrap")));
            this.myTable.Location = ((System.Drawing.Point)(resources.GetObject("myTable.Location")));
            this.myTable.MultiSelect = false;
            this.myTable.Name = "myTable";
            this.myTable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myTable.RightToLeft")));
            this.myTable.Size = ((System.Drawing.Size)(resources.GetObject("myTable.Size")));
            this.myTable.TabIndex = ((int)(resources.GetObject("myTable.TabIndex")));
            this.myTable.Text = resources.GetString("myTable.Text");
            this.myTable.View = System.Windows.Forms.View.Details;
            this.myTable.Visible = ((bool)(resources.GetObject("myTable.Visible")));
            this.myTable.SelectedIndexChanged += new System.EventHandler(this.myTable_SelectedIndexChanged);
            // 
            // operatorColumn
            // 
            this.operatorColumn.Text = resources.GetString("operatorColumn.Text");
            this.operatorColumn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("operatorColumn.TextAlign")));
            this.operatorColumn.Width = ((int)(resources.GetObject("operatorColumn.Width")));
            // 
            // argumentsColumn
            // 
            this.argumentsColumn.Text = resources.GetString("argumentsColumn.Text");
            this.argumentsColumn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("argumentsColumn.TextAlign")));
            this.argumentsColumn.Width = ((int)(resources.GetObject("argumentsColumn.Width")));
            // 
            // upBt
            // 
            this.upBt.AccessibleDescription = resources.GetString("upBt.AccessibleDescription");
            this.upBt.AccessibleName = resources.GetString("upBt.AccessibleName");
            this.upBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("upBt.Anchor")));
            this.upBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("upBt.BackgroundImage")));
            this.upBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("upBt.Dock")));
            this.upBt.Enabled = ((bool)(resources.GetObject("upBt.Enabled")));
            this.upBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("upBt.FlatStyle")));
            this.upBt.Font = ((System.Drawing.Font)(resources.GetObject("upBt.Font")));
            this.upBt.Image = ((System.Drawing.Image)(resources.GetObject("upBt.Image")));
            this.upBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("upBt.ImageAlign")));
            this.upBt.ImageIndex = ((int)(resources.GetObject("upBt.ImageIndex")));
            this.upBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("upBt.ImeMode")));
            this.upBt.Location = ((System.Drawing.Point)(resources.GetObject("upBt.Location")));
            this.upBt.Name = "upBt";
            this.upBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("upBt.RightToLeft")));
            this.upBt.Size = ((System.Drawing.Size)(resources.GetObject("upBt.Size")));
            this.upBt.TabIndex = ((int)(resources.GetObject("upBt.TabIndex")));
            this.upBt.Text = resources.GetString("upBt.Text");
            this.upBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("upBt.TextAlign")));
            this.upBt.Visible = ((bool)(resources.GetObject("upBt.Visible")));
            this.upBt.Click += new System.EventHandler(this.upBt_Click);
            // 
            // downBt
            // 
            this.downBt.AccessibleDescription = resources.GetString("downBt.AccessibleDescription");
            this.downBt.AccessibleName = resources.GetString("downBt.AccessibleName");
            this.downBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("downBt.Anchor")));
            this.downBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("downBt.BackgroundImage")));
            this.downBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("downBt.Dock")));
            this.downBt.Enabled = ((bool)(resources.GetObject("downBt.Enabled")));
            this.downBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("downBt.FlatStyle")));
            this.downBt.Font = ((System.Drawing.Font)(resources.GetObject("downBt.Font")));
            this.downBt.Image = ((System.Drawing.Image)(resources.GetObject("downBt.Image")));
            this.downBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("downBt.ImageAlign")));
            this.downBt.ImageIndex = ((int)(resources.GetObject("downBt.ImageIndex")));
            this.downBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("downBt.ImeMode")));
            this.downBt.Location = ((System.Drawing.Point)(resources.GetObject("downBt.Location")));
            this.downBt.Name = "downBt";
            this.downBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("downBt.RightToLeft")));
            this.downBt.Size = ((System.Drawing.Size)(resources.GetObject("downBt.Size")));
            this.downBt.TabIndex = ((int)(resources.GetObject("downBt.TabIndex")));
            this.downBt.Text = resources.GetString("downBt.Text");
            this.downBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("downBt.TextAlign")));
            this.downBt.Visible = ((bool)(resources.GetObject("downBt.Visible")));
            this.downBt.Click += new System.EventHandler(this.downBt_Click);
            // 
            // addBt
            // 
            this.addBt.AccessibleDescription = resources.GetString("addBt.AccessibleDescription");
            this.addBt.AccessibleName = resources.GetString("addBt.AccessibleName");
            this.addBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("addBt.Anchor")));
            this.addBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("addBt.BackgroundImage")));
            this.addBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("addBt.Dock")));
            this.addBt.Enabled = ((bool)(resources.GetObject("addBt.Enabled")));
            this.addBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("addBt.FlatStyle")));
            this.addBt.Font = ((System.Drawing.Font)(resources.GetObject("addBt.Font")));
            this.addBt.Image = ((System.Drawing.Image)(resources.GetObject("addBt.Image")));
            this.addBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("addBt.ImageAlign")));
            this.addBt.ImageIndex = ((int)(resources.GetObject("addBt.ImageIndex")));
            this.addBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("addBt.ImeMode")));
            this.addBt.Location = ((System.Drawing.Point)(resources.GetObject("addBt.Location")));
            this.addBt.Name = "addBt";
            this.addBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("addBt.RightToLeft")));
            this.addBt.Size = ((System.Drawing.Size)(resources.GetObject("addBt.Size")));
            this.addBt.TabIndex = ((int)(resources.GetObject("addBt.TabIndex")));
            this.addBt.Text = resources.GetString("addBt.Text");
            this.addBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("addBt.TextAlign")));
            this.addBt.Visible = ((bool)(resources.GetObject("addBt.Visible")));
            this.addBt.Click += new System.EventHandler(this.addBt_Click);
            // 
            // removeBt
            // 
            this.removeBt.AccessibleDescription = resources.GetString("removeBt.AccessibleDescription");
            this.removeBt.AccessibleName = resources.GetString("removeBt.AccessibleName");
            this.removeBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("removeBt.Anchor")));
            this.removeBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("removeBt.BackgroundImage")));
            this.removeBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("removeBt.Dock")));
            this.removeBt.Enabled = ((bool)(resources.GetObject("removeBt.Enabled")));
            this.removeBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("removeBt.FlatStyle")));
            this.removeBt.Font = ((System.Drawing.Font)(resources.GetObject("removeBt.Font")));
            this.removeBt.Image = ((System.Drawing.Image)(resources.GetObject("removeBt.Image")));
            this.removeBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("removeBt.ImageAlign")));
            this.removeBt.ImageIndex = ((int)(resources.GetObject("removeBt.ImageIndex")));
            this.removeBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("removeBt.ImeMode")));
            this.removeBt.Location = ((System.Drawing.Point)(resources.GetObject("removeBt.Location")));
            this.removeBt.Name = "removeBt";
            this.removeBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("removeBt.RightToLeft")));
            this.removeBt.Size = ((System.Drawing.Size)(resources.GetObject("removeBt.Size")));
            this.removeBt.TabIndex = ((int)(resources.GetObject("removeBt.TabIndex")));
            this.removeBt.Text = resources.GetString("removeBt.Text");
            this.removeBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("removeBt.TextAlign")));
            this.removeBt.Visible = ((bool)(resources.GetObject("removeBt.Visible")));
            this.removeBt.Click += new System.EventHandler(this.removeBt_Click);
            // 
            // combo
            // 
            this.combo.AccessibleDescription = resources.GetString("combo.AccessibleDescription");
            this.combo.AccessibleName = resources.GetString("combo.AccessibleName");
            this.combo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("combo.Anchor")));
            this.combo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("combo.BackgroundImage")));
            this.combo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("combo.Dock")));
            this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo.Enabled = ((bool)(resources.GetObject("combo.Enabled")));
            this.combo.Font = ((System.Drawing.Font)(resources.GetObject("combo.Font")));
            this.combo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("combo.ImeMode")));
            this.combo.IntegralHeight = ((bool)(resources.GetObject("combo.IntegralHeight")));
            this.combo.ItemHeight = ((int)(resources.GetObject("combo.ItemHeight")));
            this.combo.Location = ((System.Drawing.Point)(resources.GetObject("combo.Location")));
            this.combo.MaxDropDownItems = ((int)(resources.GetObject("combo.MaxDropDownItems")));
            this.combo.MaxLength = ((int)(resources.GetObject("combo.MaxLength")));
            this.combo.Name = "combo";
            this.combo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("combo.RightToLeft")));
            this.combo.Size = ((System.Drawing.Size)(resources.GetObject("combo.Size")));
            this.combo.TabIndex = ((int)(resources.GetObject("combo.TabIndex")));
            this.combo.Text = resources.GetString("combo.Text");
            this.combo.Visible = ((bool)(resources.GetObject("combo.Visible")));
            this.combo.SelectedIndexChanged += new System.EventHandler(this.combo_SelectedIndexChanged);
            // 
            // argEdit
            // 
            this.argEdit.AccessibleDescription = resources.GetString("argEdit.AccessibleDescription");
            this.argEdit.AccessibleName = resources.GetString("argEdit.AccessibleName");
            this.argEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("argEdit.Anchor")));
            this.argEdit.AutoSize = ((bool)(resources.GetObject("argEdit.AutoSize")));
            this.argEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("argEdit.BackgroundImage")));
            this.argEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("argEdit.Dock")));
            this.argEdit.Enabled = ((bool)(resources.GetObject("argEdit.Enabled")));
            this.argEdit.Font = ((System.Drawing.Font)(resources.GetObject("argEdit.Font")));
            this.argEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("argEdit.ImeMode")));
            this.argEdit.Location = ((System.Drawing.Point)(resources.GetObject("argEdit.Location")));
            this.argEdit.MaxLength = ((int)(resources.GetObject("argEdit.MaxLength")));
            this.argEdit.Multiline = ((bool)(resources.GetObject("argEdit.Multiline")));
            this.argEdit.Name = "argEdit";
            this.argEdit.PasswordChar = ((char)(resources.GetObject("argEdit.PasswordChar")));
            this.argEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("argEdit.RightToLeft")));
            this.argEdit.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("argEdit.ScrollBars")));
            this.argEdit.Size = ((System.Drawing.Size)(resources.GetObject("argEdit.Size")));
            this.argEdit.TabIndex = ((int)(resources.GetObject("argEdit.TabIndex")));
            this.argEdit.Text = resources.GetString("argEdit.Text");
            this.argEdit.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("argEdit.TextAlign")));
            this.argEdit.Visible = ((bool)(resources.GetObject("argEdit.Visible")));
            this.argEdit.WordWrap = ((bool)(resources.GetObject("argEdit.WordWrap")));
            this.argEdit.TextChanged += new System.EventHandler(this.argEdit_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
            this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Controls.Add(this.combo);
            this.groupBox1.Controls.Add(this.argEdit);
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
            this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
            this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
            this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
            this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
            this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
            this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = resources.GetString("groupBox1.Text");
            this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
            // 
            // cancelBt
            // 
            this.cancelBt.AccessibleDescription = resources.GetString("cancelBt.AccessibleDescription");
            this.cancelBt.AccessibleName = resources.GetString("cancelBt.AccessibleName");
            this.cancelBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cancelBt.Anchor")));
            this.cancelBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelBt.BackgroundImage")));
            this.cancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cancelBt.Dock")));
            this.cancelBt.Enabled = ((bool)(resources.GetObject("cancelBt.Enabled")));
            this.cancelBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cancelBt.FlatStyle")));
            this.cancelBt.Font = ((System.Drawing.Font)(resources.GetObject("cancelBt.Font")));
            this.cancelBt.Image = ((System.Drawing.Image)(resources.GetObject("cancelBt.Image")));
            this.cancelBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelBt.ImageAlign")));
            this.cancelBt.ImageIndex = ((int)(resources.GetObject("cancelBt.ImageIndex")));
            this.cancelBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cancelBt.ImeMode")));
            this.cancelBt.Location = ((System.Drawing.Point)(resources.GetObject("cancelBt.Location")));
            this.cancelBt.Name = "cancelBt";
            this.cancelBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cancelBt.RightToLeft")));
            this.cancelBt.Size = ((System.Drawing.Size)(resources.GetObject("cancelBt.Size")));
            this.cancelBt.TabIndex = ((int)(resources.GetObject("cancelBt.TabIndex")));
            this.cancelBt.Text = resources.GetString("cancelBt.Text");
            this.cancelBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelBt.TextAlign")));
            this.cancelBt.Visible = ((bool)(resources.GetObject("cancelBt.Visible")));
            // 
            // CombinedFragmentOperatorsEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.cancelBt;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.cancelBt);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.removeBt);
            this.Controls.Add(this.addBt);
            this.Controls.Add(this.downBt);
            this.Controls.Add(this.upBt);
            this.Controls.Add(this.myTable);
            this.Controls.Add(this.doneBt);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "CombinedFragmentOperatorsEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            global::ldr.b.load_resources(this);

        }

        /// <summary>
        /// Items are added in the helper's localized-name order, and getIndexOfResInCombo relies on
        /// that order to turn a list position into a combo index.
        /// </summary>
        private void fillComboItems()
        {
            foreach (string op in CombinedFragmentOperatorsHepler.GetLocalizedOperatorNames())
            {
                combo.Items.Add(op);
            }
        }

        /// <summary>
        /// Find out index in 'combo' of the item for a persistent operator name.
        /// </summary>
        /// <param name="persType">Persistent operator name</param>
        /// <returns>Index of operator, or 0 if not found</returns>
        private int getIndexOfPersInCombo(string persType)
        {
            // The position in the persistent-name list is used directly as a combo index, so both
            // helper lists must share one order. An unknown name falls back to 0, the first
            // operator.
            int i = CombinedFragmentOperatorsHepler.GetPersistentOperatorNames().IndexOf(persType);
            if (i < 0)
            {
                return 0;
            }
            return i;
        }

        /// <summary>
        /// Find out index in 'combo' of the item for a localized operator name.
        /// </summary>
        /// <param name="resValue">Localized operator name</param>
        /// <returns>Index of operator (within resource localized operator items), or 0 if not found</returns>
        private int getIndexOfResInCombo(string resValue)
        {
            // If the name is unknown, 0 is returned. Setting the combo to 0 can then fire
            // combo_SelectedIndexChanged, which replaces the row's text with the first operator
            // name.
            int i = CombinedFragmentOperatorsHepler.GetLocalizedOperatorNames().IndexOf(resValue);
            if (i < 0)
            {
                return 0;
            }
            return i;
        }

        public void initFromCombinedFragment()
        {
            myTable.Items.Clear();

            // Collects the fragment's operator-holder children. Each holder stores a persistent
            // "operator" name and a raw "arguments" string.
            System.Collections.IList operatorHolders = ModelSearchHelper.FindChildEntitiesByMetaclass(myCombinedFragment, "SD20_Int_OperatorHolder", false);

            foreach (Entity operatorHolder in operatorHolders)
            {
                // The stored persistent name is converted to its localized form because the table
                // and combo only work with localized names.
                string operatorName = CombinedFragmentOperatorsHepler.GetLocalizedOperatorName(operatorHolder.getPropertyValue("operator"));
                string operatorArguments = operatorHolder.getPropertyValue("arguments");
                myTable.Items.Add(new ListViewItem(new string[] { operatorName, operatorArguments }) );
            }
        }

        /// <summary>
        /// Update combined fragment from dialog data on DONE.
        /// </summary>
        private void updateCombinedFragmentOperators()
        {
            // Remove old
            System.Collections.IList existingOperatorHolders = ModelSearchHelper.FindChildEntitiesByMetaclass(myCombinedFragment, "SD20_Int_OperatorHolder", false);
            // Every existing holder is deleted before one is recreated per row, so row moves and
            // removals reach the model as a full rewrite. The fragment's cached "_operators" value
            // is cleared at the end.
            foreach (Entity operatorHolder in existingOperatorHolders)
            {
                operatorHolder.delete();
            }

            // Set new
            foreach (ListViewItem newOp in myTable.Items)
            {
                // A template entity carries the new holder's properties, as an "ElementProperties"
                // hashtable, into createChildEntity.
                Entity holder = myCombinedFragment.getModel().createEntityTemplate();
                System.Collections.Hashtable props = new System.Collections.Hashtable();
                // The row's localized name is turned back into the persistent name before it is
                // stored.
                props["operator"] = CombinedFragmentOperatorsHepler.GetPersistentOperatorName(newOp.SubItems[0].Text);
                props["arguments"] = newOp.SubItems[1].Text;
                holder.setObjectPropertyValue("ElementProperties", props);

                // A VetoException on one row is swallowed. That row is skipped, the remaining rows
                // are still created, and the old holders stay deleted.
                try
                {
                    myCombinedFragment.createChildEntity("SD20_Int_OperatorHolder", holder);
                }
                catch (VetoException)
                {
                }
            }
            ((PropertyCache)myCombinedFragment).ClearPropertyCache("_operators", true);
        }

        private void addOperator()
        {
            // A new row starts with the first localized operator and empty arguments. Selecting it
            // fires myTable_SelectedIndexChanged, which loads that row into the combo and argument
            // box.
            System.Windows.Forms.ListViewItem item = myTable.Items.Add(new ListViewItem(new string[] {(string)CombinedFragmentOperatorsHepler.GetLocalizedOperatorNames()[0], ""}));

            item.EnsureVisible();
            item.Selected = true;

        }

        private void removeOperator()
        {
            // MultiSelect is off, so at most one row can be selected and only that row is removed.
            if (myTable.SelectedIndices.Count > 0)
            {
                myTable.Items.RemoveAt(myTable.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Swaps the selected row with the row before it. For example, with the target at index 2:
        /// the target is removed, then the row at 1 is removed, the target is inserted at 1, and
        /// the former row 1 is inserted at 2.
        /// </summary>
        private void upOperator()
        {
            // only possible, if at least one item selected
            if (myTable.SelectedIndices.Count > 0)
            {
                // get selected item
                System.Windows.Forms.ListViewItem target = myTable.SelectedItems[0];
                // the item's index
                int targetIndex = target.Index;
                // only possible, if the item is not the first one
                if (targetIndex > 0)
                {
                    // the index before the target
                    int after = targetIndex - 1;
                    // the item before the target item
                    System.Windows.Forms.ListViewItem afterTarget = myTable.Items[after];
                    // remove the target item
                    myTable.Items.RemoveAt(targetIndex);
                    // remove the item before the target item
                    myTable.Items.RemoveAt(after);
                    // insert the target item at the previous position
                    myTable.Items.Insert(after, target);
                    // insert the former previous item after the target item
                    myTable.Items.Insert(targetIndex, afterTarget);
                }
            }
        }

        /// <summary>
        /// Swaps the selected row with the row after it. For example, with the target at index 1 of
        /// 3: the row at 2 is removed, then the target is removed, the former row 2 is inserted at
        /// 1, and the target is inserted at 2.
        /// </summary>
        private void downOperator()
        {
            // only possible, if at least one item selected
            if (myTable.SelectedIndices.Count > 0)
            {
                // get selected item
                System.Windows.Forms.ListViewItem target = myTable.SelectedItems[0];
                // the item's index
                int targetIndex = target.Index;
                // only possible, if the item is not the last one
                if (targetIndex < myTable.Items.Count - 1)
                {
                    // the item after the target
                    int after = targetIndex + 1;
                    // the item after the target item
                    System.Windows.Forms.ListViewItem afterTarget = myTable.Items[after];
                    // remove the item after the target item
                    myTable.Items.RemoveAt(after);
                    // remove the target item
                    myTable.Items.RemoveAt(targetIndex);
                    // insert the "after" item at the target's position
                    myTable.Items.Insert(targetIndex, afterTarget);
                    // insert the target item after the "after" item
                    myTable.Items.Insert(after, target);
                }
            }

        }

        /// <summary>
        /// The four button handlers only delegate to the matching list operation.
        /// </summary>
        private void addBt_Click(object sender, System.EventArgs e)
        {
            addOperator();
        }

        private void removeBt_Click(object sender, System.EventArgs e)
        {
            removeOperator();
        }

        private void upBt_Click(object sender, System.EventArgs e)
        {
            upOperator();
        }

        private void downBt_Click(object sender, System.EventArgs e)
        {
            downOperator();
        }

        private void myTable_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (myTable.SelectedItems.Count > 0)
            {
                System.Windows.Forms.ListViewItem current = myTable.SelectedItems[0];
                // Changing the combo index here fires combo_SelectedIndexChanged. That handler
                // finds the names equal and leaves the row unchanged, except for the unknown-name
                // case.
                combo.SelectedIndex = getIndexOfResInCombo(current.SubItems[0].Text);
                combo.Enabled = true;
                
                // The argument box is enabled only for operators whose persistent name the helper
                // says allows arguments.
                if (argsAllowed(current.SubItems[0].Text))
                {
                    // A row may have a single column, so the second cell is read only when it
                    // exists.
                    argEdit.Text = current.SubItems.Count > 1 ? current.SubItems[1].Text : "";
                    argEdit.Enabled = true;
                }
                else
                {
                    argEdit.Enabled = false;
                    // Setting the text to empty fires argEdit_TextChanged, which clears the
                    // argument column of the selected row.
                    argEdit.Text = "";
                }

            }
            else
            {
                // With no selection both editors are disabled, but their last text is left in
                // place.
                combo.Enabled = false;
                argEdit.Enabled = false;
            }

        }

        /// <summary>
        /// Converts the localized name to its persistent form before asking the helper whether
        /// arguments are allowed.
        /// </summary>
        private bool argsAllowed(string resName)
        {
            string persName = CombinedFragmentOperatorsHepler.GetPersistentOperatorName(resName);
            return CombinedFragmentOperatorsHepler.ArgumentsAllowed(persName);
        }

        private void combo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Assumes a row is selected. The combo is enabled only while
            // myTable_SelectedIndexChanged sees a selection.
            System.Windows.Forms.ListViewItem current = myTable.SelectedItems[0];
            string currentSel = current.SubItems[0].Text;
            string newSel = combo.SelectedItem as string;

            // The comparison skips the write when the combo is only being synchronised to the
            // row's current operator.
            if (currentSel != newSel)
            {
                current.SubItems[0].Text = newSel;
                if (!argsAllowed(newSel))
                {
                    argEdit.Enabled = false;
                    // Only the row's argument cell is cleared here; argEdit keeps its text while
                    // disabled.
                    current.SubItems[1].Text = "";
                }
                else
                {
                    argEdit.Enabled = true;
                }
            }
        }

        private void argEdit_TextChanged(object sender, System.EventArgs e)
        {
                System.Windows.Forms.ListViewItem current = myTable.SelectedItems[0];
                // Rows created with a single column get their argument cell added on the first
                // edit; later edits overwrite it.
                if (current.SubItems.Count < 2)
                {
                    current.SubItems.Add(argEdit.Text);
                }
                else
                {
                    current.SubItems[1].Text = argEdit.Text;
                }
        }
    }
}
