/*
 * Adds an inheritance checkbox to the rename dialog for members. fillControls runs the base fill
 * first, then enables the box only when Parameters.doesOverride() is true and checks it from
 * shouldRefactorAncestors(). Each toggle writes RefactorAncestors back and calls CheckState.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Refactoring.Plugins.UI;
using com.elrevia.refactoring.plugins.rename;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
    internal class RenameMemberDialog : RenameDialog
    {
        public RenameMemberDialog()
        {
            InitializeComponent();
        }

        #region Components

        private System.Windows.Forms.CheckBox cbAnc;
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RenameMemberDialog));
            this.cbAnc = new System.Windows.Forms.CheckBox();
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
            this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
            this.btnOk.Name = "btnOk";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            // 
            // cbPreview
            // 
            this.cbPreview.Location = ((System.Drawing.Point)(resources.GetObject("cbPreview.Location")));
            this.cbPreview.Name = "cbPreview";
            // 
            // btnHelp
            // 
            this.btnHelp.Location = ((System.Drawing.Point)(resources.GetObject("btnHelp.Location")));
            this.btnHelp.Name = "btnHelp";
            // 
            // cbAnc
            // 
            this.cbAnc.AccessibleDescription = resources.GetString("cbAnc.AccessibleDescription");
            this.cbAnc.AccessibleName = resources.GetString("cbAnc.AccessibleName");
            this.cbAnc.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbAnc.Anchor")));
            this.cbAnc.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbAnc.Appearance")));
            this.cbAnc.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbAnc.BackgroundImage")));
            this.cbAnc.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbAnc.CheckAlign")));
            this.cbAnc.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbAnc.Dock")));
            this.cbAnc.Enabled = ((bool)(resources.GetObject("cbAnc.Enabled")));
            this.cbAnc.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbAnc.FlatStyle")));
            this.cbAnc.Font = ((System.Drawing.Font)(resources.GetObject("cbAnc.Font")));
            this.cbAnc.Image = ((System.Drawing.Image)(resources.GetObject("cbAnc.Image")));
            this.cbAnc.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbAnc.ImageAlign")));
            this.cbAnc.ImageIndex = ((int)(resources.GetObject("cbAnc.ImageIndex")));
            this.cbAnc.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbAnc.ImeMode")));
            this.cbAnc.Location = ((System.Drawing.Point)(resources.GetObject("cbAnc.Location")));
            this.cbAnc.Name = "cbAnc";
            this.cbAnc.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbAnc.RightToLeft")));
            this.cbAnc.Size = ((System.Drawing.Size)(resources.GetObject("cbAnc.Size")));
            this.cbAnc.TabIndex = ((int)(resources.GetObject("cbAnc.TabIndex")));
            this.cbAnc.Text = resources.GetString("cbAnc.Text");
            this.cbAnc.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbAnc.TextAlign")));
            this.cbAnc.Visible = ((bool)(resources.GetObject("cbAnc.Visible")));
            this.cbAnc.CheckedChanged += new System.EventHandler(this.cbAnc_CheckedChanged);
            // 
            // RenameMemberDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.cbAnc);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "RenameMemberDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.cbAnc, 0);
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
        private void cbAnc_CheckedChanged(object sender, System.EventArgs e)
        {
            Parameters.RefactorAncestors = cbAnc.Checked;
            CheckState();
        }
        #endregion Control Events

        #region Overrided
        protected override void fillControls()
        {
            //first fill the parameters for base class work
            base.fillControls();

            //and here fill additional controls
            cbAnc.Enabled = Parameters.doesOverride();
            cbAnc.Checked = Parameters.shouldRefactorAncestors();
        }
        #endregion Overrided

        private RenameMemberParameters Parameters
        {
            // Casts the worker's shared parameter object, so an InvalidCastException is thrown if
            // that object is not a RenameMemberParameters.
            get { return (RenameMemberParameters)Worker.Parameters; }
        }
    }
}
