/*
 * A dialog for moving one or more classes to a destination namespace. `fillControls` lists each
 * class from the parameters with its qualified name and icon, resizes the form to the number of
 * classes and shows the current destination. The destination text box is the single write path
 * back to `Parameters.Destination`: typing and the namespace chooser both end in its `TextChanged`
 * handler, which then calls `CheckState`.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.Refactoring.Platform.UI;
using Elrevia.Together.Refactoring.Platform.Util;
using Elrevia.Together.Refactoring.Plugins.UI.Util;
using com.elrevia.refactoring.plugins.move;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
   public class MoveClassDialog : RefactoringDialogBaseNew
   {
      private System.Windows.Forms.TextBox txtDestination;
      private System.Windows.Forms.ColumnHeader columnHeaderClassName;
      private System.Windows.Forms.Label lblSubjects;
      private System.Windows.Forms.ListView lvSubjects;
      private System.Windows.Forms.Label lblDestination;
      private System.Windows.Forms.Button btnDestination;
      private System.ComponentModel.IContainer components;

      protected MoveClassParameters Parameters
      {
         get
         {
            return (MoveClassParameters)Worker.Parameters;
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
      public MoveClassDialog()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();

         // A width of -1 asks the WinForms list view to size the column to its items rather than
         // use the resource width.
         columnHeaderClassName.Width = -1;
      }
      #endregion

      protected override void fillControls()
      {
         // The image list is assigned before items are added, so each item's image index refers to
         // this list.
         lvSubjects.SmallImageList = RefactoringImages.Instance.ImageList;
         SciClass[] classes = Parameters.Classes;
         for (int i = 0; i < classes.Length; i++)
         {
            string className = ((SciElement) classes[i]).QualifiedName;
            ListViewItem item = new ListViewItem(className, RefactoringImages.Instance.getElementImageIndex((SciElement)classes[i]));
            lvSubjects.Items.Add( item );
         }

         // The height grows 17 pixels per class beyond 8, minus a fixed 8. For example, 10 classes
         // give 17*2-8 = +26, 8 classes give -8, and 3 classes give 17*(-5)-8 = -93.
         ClientSize = new Size( ClientSize.Width,
            ClientSize.Height + (17 * ( classes.Length - 8)) - 8);
         // Assigning the text raises `txtDestination_TextChanged` when it differs, so the value is
         // written back and `CheckState` runs.
         txtDestination.Text = Parameters.Destination;
      }

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (MoveClassDialog));
         lblSubjects = new System.Windows.Forms.Label();
         lblDestination = new System.Windows.Forms.Label();
         txtDestination = new System.Windows.Forms.TextBox();
         btnDestination = new System.Windows.Forms.Button();
         lvSubjects = new System.Windows.Forms.ListView();
         columnHeaderClassName = new System.Windows.Forms.ColumnHeader();
         this.SuspendLayout();
         //
         // btnOk
         //
         btnOk.Location = (System.Drawing.Point) (resources.GetObject("btnOk.Location"));
         btnOk.Name = "btnOk";
         btnOk.Size = (System.Drawing.Size) (resources.GetObject("btnOk.Size"));
         //
         // btnCancel
         //
         btnCancel.Location = (System.Drawing.Point) (resources.GetObject("btnCancel.Location"));
         btnCancel.Name = "btnCancel";
         btnCancel.Size = (System.Drawing.Size) (resources.GetObject("btnCancel.Size"));
         //
         // cbPreview
         //
         cbPreview.Location = (System.Drawing.Point) (resources.GetObject("cbPreview.Location"));
         cbPreview.Name = "cbPreview";
         cbPreview.Size = (System.Drawing.Size) (resources.GetObject("cbPreview.Size"));
         //
         // btnHelp
         //
         btnHelp.Location = (System.Drawing.Point) (resources.GetObject("btnHelp.Location"));
         btnHelp.Name = "btnHelp";
         btnHelp.Size = (System.Drawing.Size) (resources.GetObject("btnHelp.Size"));
         //
         // lblSubjects
         //
         lblSubjects.AccessibleDescription = resources.GetString("lblSubjects.AccessibleDescription");
         lblSubjects.AccessibleName = resources.GetString("lblSubjects.AccessibleName");
         lblSubjects.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("lblSubjects.Anchor"));
         lblSubjects.AutoSize = ((bool) (resources.GetObject("lblSubjects.AutoSize")));
         lblSubjects.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("lblSubjects.Dock"));
         lblSubjects.Enabled = ((bool) (resources.GetObject("lblSubjects.Enabled")));
         lblSubjects.Font = ((System.Drawing.Font) (resources.GetObject("lblSubjects.Font")));
         lblSubjects.Image = ((System.Drawing.Image) (resources.GetObject("lblSubjects.Image")));
         lblSubjects.ImageAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblSubjects.ImageAlign"));
         lblSubjects.ImageIndex = ((int) (resources.GetObject("lblSubjects.ImageIndex")));
         lblSubjects.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("lblSubjects.ImeMode"));
         lblSubjects.Location = (System.Drawing.Point) (resources.GetObject("lblSubjects.Location"));
         lblSubjects.Name = "lblSubjects";
         lblSubjects.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("lblSubjects.RightToLeft"));
         lblSubjects.Size = (System.Drawing.Size) (resources.GetObject("lblSubjects.Size"));
         lblSubjects.TabIndex = ((int) (resources.GetObject("lblSubjects.TabIndex")));
         lblSubjects.Text = resources.GetString("lblSubjects.Text");
         lblSubjects.TextAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblSubjects.TextAlign"));
         lblSubjects.Visible = ((bool) (resources.GetObject("lblSubjects.Visible")));
         //
         // lblDestination
         //
         lblDestination.AccessibleDescription = resources.GetString("lblDestination.AccessibleDescription");
         lblDestination.AccessibleName = resources.GetString("lblDestination.AccessibleName");
         lblDestination.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("lblDestination.Anchor"));
         lblDestination.AutoSize = ((bool) (resources.GetObject("lblDestination.AutoSize")));
         lblDestination.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("lblDestination.Dock"));
         lblDestination.Enabled = ((bool) (resources.GetObject("lblDestination.Enabled")));
         lblDestination.Font = ((System.Drawing.Font) (resources.GetObject("lblDestination.Font")));
         lblDestination.Image = ((System.Drawing.Image) (resources.GetObject("lblDestination.Image")));
         lblDestination.ImageAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblDestination.ImageAlign"));
         lblDestination.ImageIndex = ((int) (resources.GetObject("lblDestination.ImageIndex")));
         lblDestination.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("lblDestination.ImeMode"));
         lblDestination.Location = (System.Drawing.Point) (resources.GetObject("lblDestination.Location"));
         lblDestination.Name = "lblDestination";
         lblDestination.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("lblDestination.RightToLeft"));
         lblDestination.Size = (System.Drawing.Size) (resources.GetObject("lblDestination.Size"));
         lblDestination.TabIndex = ((int) (resources.GetObject("lblDestination.TabIndex")));
         lblDestination.Text = resources.GetString("lblDestination.Text");
         lblDestination.TextAlign = (System.Drawing.ContentAlignment) (resources.GetObject("lblDestination.TextAlign"));
         lblDestination.Visible = ((bool) (resources.GetObject("lblDestination.Visible")));
         //
         // txtDestination
         //
         txtDestination.AccessibleDescription = resources.GetString("txtDestination.AccessibleDescription");
         txtDestination.AccessibleName = resources.GetString("txtDestination.AccessibleName");
         txtDestination.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("txtDestination.Anchor"));
         txtDestination.AutoSize = ((bool) (resources.GetObject("txtDestination.AutoSize")));
         txtDestination.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("txtDestination.BackgroundImage")));
         txtDestination.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("txtDestination.Dock"));
         txtDestination.Enabled = ((bool) (resources.GetObject("txtDestination.Enabled")));
         txtDestination.Font = ((System.Drawing.Font) (resources.GetObject("txtDestination.Font")));
         txtDestination.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("txtDestination.ImeMode"));
         txtDestination.Location = (System.Drawing.Point) (resources.GetObject("txtDestination.Location"));
         txtDestination.MaxLength = ((int) (resources.GetObject("txtDestination.MaxLength")));
         txtDestination.Multiline = ((bool) (resources.GetObject("txtDestination.Multiline")));
         txtDestination.Name = "txtDestination";
         txtDestination.PasswordChar = ((char) (resources.GetObject("txtDestination.PasswordChar")));
         txtDestination.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("txtDestination.RightToLeft"));
         txtDestination.ScrollBars = (System.Windows.Forms.ScrollBars) (resources.GetObject("txtDestination.ScrollBars"));
         txtDestination.Size = (System.Drawing.Size) (resources.GetObject("txtDestination.Size"));
         txtDestination.TabIndex = ((int) (resources.GetObject("txtDestination.TabIndex")));
         txtDestination.Text = resources.GetString("txtDestination.Text");
         txtDestination.TextAlign = (System.Windows.Forms.HorizontalAlignment) (resources.GetObject("txtDestination.TextAlign"));
         txtDestination.Visible = ((bool) (resources.GetObject("txtDestination.Visible")));
         txtDestination.WordWrap = ((bool) (resources.GetObject("txtDestination.WordWrap")));
         txtDestination.TextChanged += new System.EventHandler(this.txtDestination_TextChanged);
         //
         // btnDestination
         //
         btnDestination.AccessibleDescription = resources.GetString("btnDestination.AccessibleDescription");
         btnDestination.AccessibleName = resources.GetString("btnDestination.AccessibleName");
         btnDestination.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("btnDestination.Anchor"));
         btnDestination.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("btnDestination.BackgroundImage")));
         btnDestination.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("btnDestination.Dock"));
         btnDestination.Enabled = ((bool) (resources.GetObject("btnDestination.Enabled")));
         btnDestination.FlatStyle = (System.Windows.Forms.FlatStyle) (resources.GetObject("btnDestination.FlatStyle"));
         btnDestination.Font = ((System.Drawing.Font) (resources.GetObject("btnDestination.Font")));
         btnDestination.Image = ((System.Drawing.Image) (resources.GetObject("btnDestination.Image")));
         btnDestination.ImageAlign = (System.Drawing.ContentAlignment) (resources.GetObject("btnDestination.ImageAlign"));
         btnDestination.ImageIndex = ((int) (resources.GetObject("btnDestination.ImageIndex")));
         btnDestination.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("btnDestination.ImeMode"));
         btnDestination.Location = (System.Drawing.Point) (resources.GetObject("btnDestination.Location"));
         btnDestination.Name = "btnDestination";
         btnDestination.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("btnDestination.RightToLeft"));
         btnDestination.Size = (System.Drawing.Size) (resources.GetObject("btnDestination.Size"));
         btnDestination.TabIndex = ((int) (resources.GetObject("btnDestination.TabIndex")));
         btnDestination.Text = resources.GetString("btnDestination.Text");
         btnDestination.TextAlign = (System.Drawing.ContentAlignment) (resources.GetObject("btnDestination.TextAlign"));
         btnDestination.Visible = ((bool) (resources.GetObject("btnDestination.Visible")));
         btnDestination.Click += new System.EventHandler(this.btnNamespace_Click);
         //
         // lvSubjects
         //
         lvSubjects.AccessibleDescription = resources.GetString("lvSubjects.AccessibleDescription");
         lvSubjects.AccessibleName = resources.GetString("lvSubjects.AccessibleName");
         lvSubjects.Alignment = (System.Windows.Forms.ListViewAlignment) (resources.GetObject("lvSubjects.Alignment"));
         lvSubjects.AllowColumnReorder = true;
         lvSubjects.Anchor = (System.Windows.Forms.AnchorStyles) (resources.GetObject("lvSubjects.Anchor"));
         lvSubjects.BackColor = System.Drawing.SystemColors.Control;
         lvSubjects.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("lvSubjects.BackgroundImage")));
         lvSubjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
               this.columnHeaderClassName});
         lvSubjects.Dock = (System.Windows.Forms.DockStyle) (resources.GetObject("lvSubjects.Dock"));
         lvSubjects.Enabled = ((bool) (resources.GetObject("lvSubjects.Enabled")));
         lvSubjects.Font = ((System.Drawing.Font) (resources.GetObject("lvSubjects.Font")));
         lvSubjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
         lvSubjects.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("lvSubjects.ImeMode"));
         lvSubjects.LabelWrap = ((bool) (resources.GetObject("lvSubjects.LabelWrap")));
         lvSubjects.Location = (System.Drawing.Point) (resources.GetObject("lvSubjects.Location"));
         lvSubjects.Name = "lvSubjects";
         lvSubjects.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("lvSubjects.RightToLeft"));
         lvSubjects.Size = (System.Drawing.Size) (resources.GetObject("lvSubjects.Size"));
         lvSubjects.TabIndex = ((int) (resources.GetObject("lvSubjects.TabIndex")));
         lvSubjects.Text = resources.GetString("lvSubjects.Text");
         lvSubjects.View = System.Windows.Forms.View.Details;
         lvSubjects.Visible = ((bool) (resources.GetObject("lvSubjects.Visible")));
         //
         // columnHeaderClassName
         //
         columnHeaderClassName.Text = resources.GetString("columnHeaderClassName.Text");
         columnHeaderClassName.TextAlign = (System.Windows.Forms.HorizontalAlignment) (resources.GetObject("columnHeaderClassName.TextAlign"));
         columnHeaderClassName.Width = ((int) (resources.GetObject("columnHeaderClassName.Width")));
         //
         // MoveClassDialog
         //
         this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
         this.AccessibleName = resources.GetString("$this.AccessibleName");
         AutoScaleBaseSize = (System.Drawing.Size) (resources.GetObject("$this.AutoScaleBaseSize"));
         this.AutoScroll = ((bool) (resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = (System.Drawing.Size) (resources.GetObject("$this.AutoScrollMargin"));
         this.AutoScrollMinSize = (System.Drawing.Size) (resources.GetObject("$this.AutoScrollMinSize"));
         this.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("$this.BackgroundImage")));
         ClientSize = (System.Drawing.Size) (resources.GetObject("$this.ClientSize"));
         this.Controls.Add((System.Windows.Forms.Control) (lvSubjects));
         this.Controls.Add((System.Windows.Forms.Control) (btnDestination));
         this.Controls.Add((System.Windows.Forms.Control) (txtDestination));
         this.Controls.Add((System.Windows.Forms.Control) (lblDestination));
         this.Controls.Add((System.Windows.Forms.Control) (lblSubjects));
         this.Enabled = ((bool) (resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font) (resources.GetObject("$this.Font")));
         Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
         this.ImeMode = (System.Windows.Forms.ImeMode) (resources.GetObject("$this.ImeMode"));
         this.Location = (System.Drawing.Point) (resources.GetObject("$this.Location"));
         this.MaximumSize = (System.Drawing.Size) (resources.GetObject("$this.MaximumSize"));
         this.MinimumSize = (System.Drawing.Size) (resources.GetObject("$this.MinimumSize"));
         this.Name = "MoveClassDialog";
         this.RightToLeft = (System.Windows.Forms.RightToLeft) (resources.GetObject("$this.RightToLeft"));
         StartPosition = (System.Windows.Forms.FormStartPosition) (resources.GetObject("$this.StartPosition"));
         this.Text = resources.GetString("$this.Text");
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnOk, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnCancel, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)cbPreview, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnHelp, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)lblSubjects, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)lblDestination, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)txtDestination, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)btnDestination, 0);
         this.Controls.SetChildIndex((System.Windows.Forms.Control)lvSubjects, 0);
         this.ResumeLayout(false);
ldr.a.load_resources( this );         
      }
      #endregion

      #region Actions
      /// <summary>
      /// Opens a namespace chooser for the refactoring's project. A null result leaves the
      /// destination unchanged. Otherwise setting the text box routes the choice through
      /// `txtDestination_TextChanged` into `Parameters`.
      /// </summary>
      private void btnNamespace_Click(object sender, EventArgs e)
      {
         Elrevia.SCI.SciProject scip = ((com.elrevia.refactoring.service.RefactoringParameters)Parameters).Project;
         NamespaceChooser chooser = new NamespaceChooser(scip);
         SciNamespace nsp = chooser.Choose(this);
         if (nsp != null)
         {
            txtDestination.Text = ((SciElement)nsp).QualifiedName;
         }
      }
                
      /// <summary>
      /// Mirrors the text box into `Parameters.Destination`, then calls `CheckState` so the dialog
      /// state follows the new value.
      /// </summary>
      private void txtDestination_TextChanged(object sender, EventArgs e)
      {
         Parameters.Destination = txtDestination.Text;
         CheckState();
      }
      #endregion

      protected override string HelpTopicKey
      {
         get
         {
            return "Help.Topic.MoveDialog";
         }
      }
   }
}
