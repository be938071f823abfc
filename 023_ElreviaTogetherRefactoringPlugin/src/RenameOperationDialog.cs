/*
 * Extends the member rename dialog with an overloads checkbox. The base constructor runs first, so
 * the member dialog's controls exist before this InitializeComponent adds cbOverloads.
 * fillControls likewise fills the base controls before it enables and checks the new box from the
 * parameters, and each toggle stores RenameOverloads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.Refactoring.Plugins.UI;
using com.elrevia.refactoring.plugins.rename;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
    internal class RenameOperationDialog : RenameMemberDialog
    {
        public RenameOperationDialog()
        {
            InitializeComponent();
        }

        #region Components

        private System.Windows.Forms.CheckBox cbOverloads;
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RenameOperationDialog));
            this.cbOverloads = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Name = "txtName";
            // 
            // lblName
            // 
            this.lblName.Name = "lblName";
            // 
            // btnOk
            // 
            this.btnOk.Name = "btnOk";
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            // 
            // cbPreview
            // 
            this.cbPreview.Name = "cbPreview";
            // 
            // btnHelp
            // 
            this.btnHelp.Name = "btnHelp";
            // 
            // cbOverloads
            // 
            this.cbOverloads.AccessibleDescription = resources.GetString("cbOverloads.AccessibleDescription");
            this.cbOverloads.AccessibleName = resources.GetString("cbOverloads.AccessibleName");
            this.cbOverloads.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbOverloads.Anchor")));
            this.cbOverloads.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbOverloads.Appearance")));
            this.cbOverloads.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbOverloads.BackgroundImage")));
            this.cbOverloads.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbOverloads.CheckAlign")));
            this.cbOverloads.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbOverloads.Dock")));
            this.cbOverloads.Enabled = ((bool)(resources.GetObject("cbOverloads.Enabled")));
            this.cbOverloads.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbOverloads.FlatStyle")));
            this.cbOverloads.Font = ((System.Drawing.Font)(resources.GetObject("cbOverloads.Font")));
            this.cbOverloads.Image = ((System.Drawing.Image)(resources.GetObject("cbOverloads.Image")));
            this.cbOverloads.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbOverloads.ImageAlign")));
            this.cbOverloads.ImageIndex = ((int)(resources.GetObject("cbOverloads.ImageIndex")));
            this.cbOverloads.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbOverloads.ImeMode")));
            this.cbOverloads.Location = ((System.Drawing.Point)(resources.GetObject("cbOverloads.Location")));
            this.cbOverloads.Name = "cbOverloads";
            this.cbOverloads.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbOverloads.RightToLeft")));
            this.cbOverloads.Size = ((System.Drawing.Size)(resources.GetObject("cbOverloads.Size")));
            this.cbOverloads.TabIndex = ((int)(resources.GetObject("cbOverloads.TabIndex")));
            this.cbOverloads.Text = resources.GetString("cbOverloads.Text");
            this.cbOverloads.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbOverloads.TextAlign")));
            this.cbOverloads.Visible = ((bool)(resources.GetObject("cbOverloads.Visible")));
            this.cbOverloads.CheckedChanged += new System.EventHandler(this.cbOverloads_CheckedChanged);
            // 
            // RenameOperationDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.cbOverloads);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "RenameOperationDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.cbOverloads, 0);
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.cbPreview, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnHelp, 0);
            this.ResumeLayout(false);
            ldr.ResourceLoader.load_resources(this);
        }
        #endregion Components

        #region Control Events
        private void cbOverloads_CheckedChanged(object sender, System.EventArgs e)
        {
            Parameters.RenameOverloads = cbOverloads.Checked;
        }
        #endregion Control Events
        #region Overrided
        protected override void fillControls()
        {
            //first fill the parameters for base class work
            base.fillControls();

            this.cbOverloads.Enabled = Parameters.canRenameOverolads();
            this.cbOverloads.Checked = Parameters.shouldRenameOverloads();
        }
        #endregion Overrided

        private RenameOperationParameters Parameters
        {
            // This cast and the base dialog's cast both apply to the same worker object, so that
            // object must also satisfy RenameMemberParameters.
            get { return (RenameOperationParameters)Worker.Parameters; }
        }
    }
}
