using System;
using System.Drawing;
using System.Windows.Forms;
using com.elrevia.refactoring.plugins.rename;
using com.elrevia.refactoring.service;
using Elrevia.Together.Refactoring.Plugins.UI.Util;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
    /// <summary>
    /// Asks for the new name of the element to rename; each edit goes straight into the
    /// parameters and re-checks them.
    /// </summary>
    internal class RenameDialog : RefactoringDialogBaseNew
    {
        protected System.Windows.Forms.TextBox txtName;
        protected System.Windows.Forms.Label lblName;

        public RenameDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lblName.Location = new Point(12, 15);
            this.lblName.Size = new Size(80, 20);
            this.lblName.Name = "lblName";
            this.lblName.Text = "New name:";
            this.lblName.TabIndex = 0;
            this.txtName.Location = new Point(98, 12);
            this.txtName.Size = new Size(277, 20);
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Name = "txtName";
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Name = "RenameDialog";
            this.Text = "Rename";
            this.ResumeLayout(false);
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            Parameters.NewName = txtName.Text;
            CheckState();
        }

        protected override void fillControls()
        {
            Text = Worker.Name;
            txtName.Text = Parameters.NewName;
            txtName.SelectAll();
        }

        protected override string HelpTopicKey
        {
            get { return "Help.Topic.RenameDialog"; }
        }

        private RenameParameters Parameters
        {
            get { return (RenameParameters)Worker.Parameters; }
        }
    }
}
