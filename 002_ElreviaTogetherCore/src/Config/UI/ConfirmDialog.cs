using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.Core.Config.UI {
    public class ConfirmDialog : System.Windows.Forms.Form {
        /// <summary>
        /// Both flags are reset on every call, so the initial values here are never what a call
        /// returns.
        /// </summary>
        private bool confirm = true;
        private bool dontShowConfirm = true;

        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.ComponentModel.IContainer m_components;
        private System.Windows.Forms.ToolTip m_ToolTip;

        public ConfirmDialog() {
        }

        /// <summary>
        /// Shows the text for formatting a selection of the file.
        /// </summary>
        public bool ConfirmSelection(string fileName) {
            return ConfirmInternal(fileName, true);
        }

        public bool Confirm(string fileName) {
            return ConfirmInternal(fileName, false);
        }

        /// <summary>
        /// Builds the controls on each call, so one dialog instance is expected to be shown only
        /// once.
        /// </summary>
        private bool ConfirmInternal(string fileName, bool isSelection) {
            confirm = false;
            dontShowConfirm = false;
            InitializeComponent();

            label1.Font = SystemFonts.MessageBoxFont;
            buttonYes.Font = SystemFonts.MessageBoxFont;
            buttonNo.Font = SystemFonts.MessageBoxFont;
            checkBox1.Font = SystemFonts.MessageBoxFont;

            this.Text = ConfigHelper.getString("Formatter.ConfirmationCaption");
            if (isSelection) {
                label1.Text = ConfigHelper.getFormatString("Formatter.ConfirmationSelectionText", fileName);
            } else {
                label1.Text = ConfigHelper.getFormatString("Formatter.ConfirmationText", fileName);
            }
            label1.AutoEllipsis = true;
            buttonYes.Text = ConfigHelper.getString("Formatter.ConfirmYes");
            buttonNo.Text = ConfigHelper.getString("Formatter.ConfirmNo");
            checkBox1.Text = ConfigHelper.getString("Formatter.DoNotShowConfirmDialog");

            int margin = 5;
            int smallMargin = 5;
            AutoSize = false;
            label1.AutoSize = false;
            checkBox1.AutoSize = false;
            buttonYes.AutoSize = buttonNo.AutoSize = false;

            // Width is capped at the primary monitor's width minus a margin on each side.
            int screenSize = SystemInformation.PrimaryMonitorSize.Width;
            int maxSize = screenSize - 2 * margin;
            int width1 = label1.PreferredWidth + label1.Location.X;
            int width2 = checkBox1.PreferredSize.Width + checkBox1.Location.X;
            // A check box less than half as wide as the label gets its line breaks turned into
            // spaces so it fits on one line.
            if (width2 < width1 / 2) {
                checkBox1.Text = checkBox1.Text.Replace('\n', ' ').Replace('\r', ' ');
                width2 = checkBox1.PreferredSize.Width + checkBox1.Location.X;
            }

            int width = System.Math.Max(width1, width2) + margin;
            if (width > maxSize) {
                width = maxSize;
                // When capped, the label shrinks and AutoEllipsis cuts the long file name.
                label1.Width = width - margin - label1.Location.X;
            } else {
                label1.Width = label1.PreferredWidth;
            }

            // Ten pixels are added below the label so the check box does not touch its text.
            label1.Height = label1.PreferredHeight + smallMargin + 10;
            checkBox1.Location = new Point(checkBox1.Location.X, label1.Height + label1.Location.Y + smallMargin);
            checkBox1.Size = checkBox1.PreferredSize;
            int height = checkBox1.PreferredSize.Height + checkBox1.Location.Y + smallMargin;

            int wiw = System.Math.Max(buttonYes.PreferredSize.Width, buttonNo.PreferredSize.Width);
            int hih = buttonYes.PreferredSize.Height;
            buttonYes.Width = wiw;
            buttonNo.Width = wiw;
            buttonYes.Height = hih;
            buttonNo.Height = hih;
            height += 15;
            // Both buttons get the same width and sit a margin either side of the centre. For
            // example width 300 and wiw 80 gives x 65 and x 155.
            buttonYes.Location = new Point(width / 2 - wiw - margin, height);
            buttonNo.Location = new Point(width / 2 + margin, height);

            // Border height is measured so the client area fits the computed content.
            int borderHeight = Size.Height - ClientSize.Height;
            this.Width = width;
            this.Height = height + hih + smallMargin + borderHeight;

            m_components = new System.ComponentModel.Container();
            // Closing by Cancel or the window box leaves confirm false and dontShowConfirm false.
            ShowDialog();
            // The check box is stored for Yes and No alike, so it also stops further prompts after
            // a refusal.
            if (dontShowConfirm) {
                IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                config.Items["Formatter.Confirmation"].Value = false;
                config.Save();
            }
            return confirm;
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmDialog));
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonYes
            // 
            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // buttonNo
            // 
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // ConfirmDialog
            // 
            this.AcceptButton = this.buttonYes;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonNo;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.buttonYes);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.b.load_resources(this);
        }
        #endregion

        /// <summary>
        /// Closing with Yes confirms; the check box state is kept for either answer.
        /// </summary>
        private void buttonYes_Click(object sender, System.EventArgs e) {
            confirm = true;
            dontShowConfirm = checkBox1.Checked;
            this.Close();
        }

        private void buttonNo_Click(object sender, System.EventArgs e) {
            confirm = false;
            dontShowConfirm = checkBox1.Checked;
            this.Close();
        }
    }
}
