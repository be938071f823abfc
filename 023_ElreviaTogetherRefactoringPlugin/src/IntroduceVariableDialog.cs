/*
 * A dialog that lets the user edit the parameters of an introduce-variable refactoring.
 * `fillControls` copies the name, the replace option and the label texts from the worker's
 * parameter object into the controls. Each edit in the text box or check box is written straight
 * back to that same object, and then `CheckState` runs so the base dialog can react.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.Refactoring.Plugins.UI.Util;
using com.elrevia.refactoring.plugins.introduce;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
   public class IntroduceVariableDialog : RefactoringDialogBaseNew
   {
      private System.Windows.Forms.Label lblVarType;
      private System.Windows.Forms.Label lblName;
      private System.Windows.Forms.TextBox txtName;
      private System.Windows.Forms.CheckBox cbReplace;
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Casts the worker's shared parameter object, so it throws `InvalidCastException` if the
      /// worker holds any other parameter type.
      /// </summary>
      protected IntroduceVariableParameters Parameters
      {
         get
         {
            return (IntroduceVariableParameters)Worker.Parameters;
         }
      }

      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Constructors
      /// <summary>
      /// Default constructor
      /// </summary>
      public IntroduceVariableDialog()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         // These two steps run after `InitializeComponent`, because it sets `ClientSize` and
         // control state from resources and would overwrite them. The preview box is hidden and
         // the height is pinned at 208.
         getCbPreview().Visible = false;
         ClientSize = new Size( ClientSize.Width, 208);
      }
      #endregion

      protected override void fillControls()
      {
         // Setting `Checked` and `Text` below raises the change handlers when a value differs,
         // which writes the same value back to `Parameters` and calls `CheckState`.
         cbReplace.Enabled = Parameters.isOccurencesOptionEnabled();
         cbReplace.Checked = Parameters.Replace;
         cbReplace.Text = Parameters.ReplaceOccurencesText;
         txtName.Text = Parameters.Name;
         lblVarType.Text = Parameters.ConfirmationText;
      }
      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (IntroduceVariableDialog));
         lblVarType = new System.Windows.Forms.Label();
         lblName = new System.Windows.Forms.Label();
         txtName = new System.Windows.Forms.TextBox();
         cbReplace = new System.Windows.Forms.CheckBox();
         this.SuspendLayout();
         //
         // btnOk
         //
         btnOk.Location = (System.Drawing.Point) (resources.GetObject("btnOk.Location"));
         btnOk.Name = "btnOk";
         //
         // btnCancel
         //
         btnCancel.Location = (System.Drawing.Point) (resources.GetObject("btnCancel.Location"));
         btnCancel.Name = "btnCancel";
         //
         // cbPreview
         //
         cbPreview.Location = (System.Drawing.Point) (resources.GetObject("cbPreview.Location"));
         cbPreview.Name = "cbPreview";
         //
         // btnHelp
         //
         btnHelp.Location = (System.Drawing.Point) (resources.GetObject("btnHelp.Location"));
         btnHelp.Name = "btnHelp";
         //
         // lblVarType
         //
         lblVarType.AccessibleDescription = resources.GetString("lblVarType.AccessibleDescription");
         lblVarType.AccessibleName = resources.GetString("lblVarType.AccessibleName");
         lblVarType.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("lblVarType.Anchor"));
         lblVarType.AutoSize = ((bool) (resources.GetObject("lblVarType.AutoSize")));
         lblVarType.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("lblVarType.Dock"));
         lblVarType.Enabled = ((bool) (resources.GetObject("lblVarType.Enabled")));
         lblVarType.Font = ((System.Drawing.Font) (resources.GetObject("lblVarType.Font")));
         lblVarType.Image = ((System.Drawing.Image) (resources.GetObject("lblVarType.Image")));
         lblVarType.ImageAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblVarType.ImageAlign"));
         lblVarType.ImageIndex = ((int) (resources.GetObject("lblVarType.ImageIndex")));
         lblVarType.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("lblVarType.ImeMode"));
         lblVarType.Location = (System.Drawing.Point) (resources.GetObject("lblVarType.Location"));
         lblVarType.Name = "lblVarType";
         lblVarType.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("lblVarType.RightToLeft"));
         lblVarType.Size = (System.Drawing.Size) (resources.GetObject("lblVarType.Size"));
         lblVarType.TabIndex = ((int) (resources.GetObject("lblVarType.TabIndex")));
         lblVarType.Text = resources.GetString("lblVarType.Text");
         lblVarType.TextAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblVarType.TextAlign"));
         lblVarType.Visible = ((bool) (resources.GetObject("lblVarType.Visible")));
         //
         // lblName
         //
         lblName.AccessibleDescription = resources.GetString("lblName.AccessibleDescription");
         lblName.AccessibleName = resources.GetString("lblName.AccessibleName");
         lblName.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("lblName.Anchor"));
         lblName.AutoSize = ((bool) (resources.GetObject("lblName.AutoSize")));
         lblName.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("lblName.Dock"));
         lblName.Enabled = ((bool) (resources.GetObject("lblName.Enabled")));
         lblName.Font = ((System.Drawing.Font) (resources.GetObject("lblName.Font")));
         lblName.Image = ((System.Drawing.Image) (resources.GetObject("lblName.Image")));
         lblName.ImageAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblName.ImageAlign"));
         lblName.ImageIndex = ((int) (resources.GetObject("lblName.ImageIndex")));
         lblName.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("lblName.ImeMode"));
         lblName.Location = (System.Drawing.Point) (resources.GetObject("lblName.Location"));
         lblName.Name = "lblName";
         lblName.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("lblName.RightToLeft"));
         lblName.Size = (System.Drawing.Size) (resources.GetObject("lblName.Size"));
         lblName.TabIndex = ((int) (resources.GetObject("lblName.TabIndex")));
         lblName.Text = resources.GetString("lblName.Text");
         lblName.TextAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblName.TextAlign"));
         lblName.Visible = ((bool) (resources.GetObject("lblName.Visible")));
         //
         // txtName
         //
         txtName.AccessibleDescription = resources.GetString("txtName.AccessibleDescription");
         txtName.AccessibleName = resources.GetString("txtName.AccessibleName");
         txtName.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("txtName.Anchor"));
         txtName.AutoSize = ((bool) (resources.GetObject("txtName.AutoSize")));
         txtName.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("txtName.BackgroundImage")));
         txtName.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("txtName.Dock"));
         txtName.Enabled = ((bool) (resources.GetObject("txtName.Enabled")));
         txtName.Font = ((System.Drawing.Font) (resources.GetObject("txtName.Font")));
         txtName.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("txtName.ImeMode"));
         txtName.Location = (System.Drawing.Point) (resources.GetObject("txtName.Location"));
         txtName.MaxLength = ((int) (resources.GetObject("txtName.MaxLength")));
         txtName.Multiline = ((bool) (resources.GetObject("txtName.Multiline")));
         txtName.Name = "txtName";
         txtName.PasswordChar = ((char) (resources.GetObject("txtName.PasswordChar")));
         txtName.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("txtName.RightToLeft"));
         txtName.ScrollBars = (System.Windows.Forms.ScrollBars) (resources.GetObject("txtName.ScrollBars"));
         txtName.Size = (System.Drawing.Size) (resources.GetObject("txtName.Size"));
         txtName.TabIndex = ((int) (resources.GetObject("txtName.TabIndex")));
         txtName.Text = resources.GetString("txtName.Text");
         txtName.TextAlign = (System.Windows.Forms.HorizontalAlignment) (resources.GetObject("txtName.TextAlign"));
         txtName.Visible = ((bool) (resources.GetObject("txtName.Visible")));
         txtName.WordWrap = ((bool) (resources.GetObject("txtName.WordWrap")));
         txtName.TextChanged += new System.EventHandler( this.NameChanged );
         //
         // cbReplace
         //
         cbReplace.AccessibleDescription = resources.GetString("cbReplace.AccessibleDescription");
         cbReplace.AccessibleName = resources.GetString("cbReplace.AccessibleName");
         cbReplace.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("cbReplace.Anchor"));
         cbReplace.Appearance = (System.Windows.Forms.Appearance) (resources.GetObject("cbReplace.Appearance"));
         cbReplace.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("cbReplace.BackgroundImage")));
         cbReplace.CheckAlign = (System.Drawing.ContentAlignment) (resources.GetObject("cbReplace.CheckAlign"));
         cbReplace.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("cbReplace.Dock"));
         cbReplace.Enabled = ((bool) (resources.GetObject("cbReplace.Enabled")));
         cbReplace.FlatStyle = (System.Windows.Forms.FlatStyle) (resources.GetObject("cbReplace.FlatStyle"));
         cbReplace.Font = ((System.Drawing.Font) (resources.GetObject("cbReplace.Font")));
         cbReplace.Image = ((System.Drawing.Image) (resources.GetObject("cbReplace.Image")));
         cbReplace.ImageAlign = (System.Drawing.ContentAlignment) (resources.GetObject("cbReplace.ImageAlign"));
         cbReplace.ImageIndex = ((int) (resources.GetObject("cbReplace.ImageIndex")));
         cbReplace.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("cbReplace.ImeMode"));
         cbReplace.Location = (System.Drawing.Point) (resources.GetObject("cbReplace.Location"));
         cbReplace.Name = "cbReplace";
         cbReplace.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("cbReplace.RightToLeft"));
         cbReplace.Size = (System.Drawing.Size) (resources.GetObject("cbReplace.Size"));
         cbReplace.TabIndex = ((int) (resources.GetObject("cbReplace.TabIndex")));
         cbReplace.Text = resources.GetString("cbReplace.Text");
         cbReplace.TextAlign = (System.Drawing.ContentAlignment) (resources.GetObject("cbReplace.TextAlign"));
         cbReplace.Visible = ((bool) (resources.GetObject("cbReplace.Visible")));
         cbReplace.CheckedChanged += new System.EventHandler( this.ReplaceOptionChanged );
         //
         // IntroduceVariableDialog
         //
         this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
         this.AccessibleName = resources.GetString("$this.AccessibleName");
         AutoScaleBaseSize = (System.Drawing.Size) (resources.GetObject("$this.AutoScaleBaseSize"));
         this.AutoScroll = ((bool) (resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = (System.Drawing.Size) (resources.GetObject("$this.AutoScrollMargin"));
         this.AutoScrollMinSize = (System.Drawing.Size) (resources.GetObject("$this.AutoScrollMinSize"));
         this.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("$this.BackgroundImage")));
         ClientSize = (System.Drawing.Size) (resources.GetObject("$this.ClientSize"));
         this.Controls.Add((System.Windows.Forms.Control) (cbReplace));
         this.Controls.Add((System.Windows.Forms.Control) (txtName));
         this.Controls.Add((System.Windows.Forms.Control) (lblName));
         this.Controls.Add((System.Windows.Forms.Control) (lblVarType));
         this.Enabled = ((bool) (resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font) (resources.GetObject("$this.Font")));
         Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
         this.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("$this.ImeMode"));
         this.Location = (System.Drawing.Point) (resources.GetObject("$this.Location"));
         this.MaximumSize = (System.Drawing.Size) (resources.GetObject("$this.MaximumSize"));
         this.MinimumSize = (System.Drawing.Size) (resources.GetObject("$this.MinimumSize"));
         this.Name = "IntroduceVariableDialog";
         this.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("$this.RightToLeft"));
         StartPosition = (System.Windows.Forms.FormStartPosition) (resources.GetObject("$this.StartPosition"));
         this.Text = resources.GetString("$this.Text");
         this.Controls.SetChildIndex((System.Windows.Forms.Control)cbPreview, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnOk, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnCancel, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnHelp, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)lblVarType, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)lblName, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)txtName, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)cbReplace, 0);
         this.ResumeLayout(false);
ldr.ResourceLoader.load_resources( this );         
      }
      #endregion
      #region Actions
      /// <summary>
      /// Keeps `Parameters.Name` equal to the text box on every keystroke, then calls `CheckState`
      /// so the base dialog can re-evaluate.
      /// </summary>
      private void NameChanged( object sender, EventArgs e )
      {
         Parameters.Name = txtName.Text;
         CheckState();
      }

      /// <summary>
      /// Same write-back as for the name, applied to the replace-occurrences flag.
      /// </summary>
      private void ReplaceOptionChanged( object sender, EventArgs e )
      {
         Parameters.Replace = cbReplace.Checked;
         CheckState();
      }
      #endregion

      /// <summary>
      /// Key the base dialog uses to look up this dialog's help topic.
      /// </summary>
      protected override string HelpTopicKey
      {
         get
         {
            return "Help.Topic.IntroduceVariableDialog";
         }
      }
   }
}
