/*
 * Shows the elements chosen for safe delete with a summary of their remaining usages, and sizes
 * the layout to fit. fillControls lists Parameters.ElementsToDelete with icons and writes the
 * usage text, in red when any usage exists. It grows the list to fit up to twelve rows and widens
 * the dialog. When usages exist it checks preview and gives OK the preview label, and otherwise
 * the delete label. getMaxBtnWidth keeps the buttons wide enough for either OK label.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Elrevia.Together.Refactoring.Plugins.UI.Util;
using Elrevia.Together.Refactoring.Platform.UI;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.delete;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
	public class SafeDeleteDialog : RefactoringDialogBaseNew
	{
        private const int listViewRH = 17;
        private const int richTextViewRH = 16;
        private System.Windows.Forms.RichTextBox txtUsages;
        private System.Windows.Forms.ListView lvSubjects;
        private System.Windows.Forms.ColumnHeader columnHeaderClassName;
        private System.Windows.Forms.Label lblSubjects;
        private System.Windows.Forms.Label lblUsages;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Resources.ResourceManager resources;

		public SafeDeleteDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // A width of -1 makes the single list column size itself to its longest item.
            columnHeaderClassName.Width = -1;
		}

        protected override void fillControls()
        {
            lvSubjects.SmallImageList = RefactoringImages.Instance.ImageList;
            lvSubjects.Scrollable = true;

            SciElement[] elements = Parameters.ElementsToDelete;
            // Longest qualified name length, used below to decide whether the list needs one extra
            // row of height.
            int maxTextLength = 0;
            for (int i = 0; i < elements.Length; i++)
            {
                string name = elements[i].QualifiedName;
                if (maxTextLength < name.Length) maxTextLength = name.Length;
                ListViewItem item = new ListViewItem(name, RefactoringImages.Instance.getElementImageIndex(elements[i]));
                lvSubjects.Items.Add(item);
            }

            txtUsages.Text = getUsagesText();
            txtUsages.ForeColor = (usagesFound())? Color.Red : Color.Black;

            // Target height is 17 pixels per row for at most 12 rows plus 8, plus one more row
            // when the list is narrower than the longest name times the font size in points, minus
            // the current height. For example, 3 short names in a 50-pixel list give 51 + 8 - 50 =
            // 9 pixels to add.
            int height4Subjects = ((listViewRH * Math.Min(elements.Length, 12))) + 8 + 
                                  ((lvSubjects.Width < maxTextLength * lvSubjects.Font.SizeInPoints)? listViewRH : 0) - 
                                  lvSubjects.Height;
            if (height4Subjects > 0)
                enlargeSubjectsHeight(height4Subjects);

            // Widening the dialog and then fixing MinimumSize at the resulting size stops the user
            // from shrinking it below the fitted layout.
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width + 64, this.ClientSize.Height);
            this.MinimumSize = new System.Drawing.Size(Size.Width,Size.Height);
            this.getCbPreview().Checked = usagesFound();
            this.setOkButtonText(Resources.GetString((usagesFound()? "btnOk.preview" : "btnOk.delete")));
        }

        /// <summary>
        /// Grows the list and the dialog by val. It moves the usages label and box down by val and
        /// shrinks the box by val, so the box's bottom edge stays where it was.
        /// </summary>
        private void enlargeSubjectsHeight(int val)
        {
            lvSubjects.Height += val;
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + val);
            
            txtUsages.Height -= val;
            lblUsages.Location = new Point(lblUsages.Location.X, lblUsages.Location.Y + val);
            txtUsages.Location = new Point(txtUsages.Location.X, txtUsages.Location.Y + val);
        }

        /// <summary>
        /// The OK text switches between the preview and delete strings, so the width covers both,
        /// each measured with 10 pixels of padding.
        /// </summary>
        protected override int getMaxBtnWidth()
        {
            int width = base.getMaxBtnWidth();
            int btnOkWidth = (int)this.CreateGraphics().MeasureString(Resources.GetString("btnOk.preview"), this.btnOk.Font).Width + 10;

            if (width < btnOkWidth) width = btnOkWidth;
            btnOkWidth = (int)this.CreateGraphics().MeasureString(Resources.GetString("btnOk.delete"), this.btnOk.Font).Width + 10;

            if (width < btnOkWidth) width = btnOkWidth;

            return width;
        }

        protected DeleteParameters Parameters
        {
            get { return (DeleteParameters) this.Worker.Parameters; }
        }

        /// <summary>
        /// Builds the header followed by one line per element that has at least one usage, using
        /// the plural pattern when the count is above one. Newlines go only between entries, so
        /// counts 2, 0, 1 give the header plus two lines.
        /// </summary>
        private string getUsagesText()
        {
            if (usagesFound())
            {
                DeleteSearchResults searchResults = Parameters.getSearchResults();
                System.Text.StringBuilder result = new System.Text.StringBuilder();

                result.Append(Resources.GetString("used.header"));
                SciElement[] elements = Parameters.ElementsToDelete;
                bool first = true;
                for (int i = 0; i < elements.Length; i++)
                {
                    int cnt = searchResults.getElementUsageCount(elements[i]);
                    if (cnt > 0)
                    {
                        if (first)
                            first = false;
                        else
                            result.Append( '\n' );

                        string pattern = Resources.GetString((cnt > 1)? "usages.multy" : "usages.single");
                        result.Append(String.Format(pattern, elements[i].QualifiedName, cnt));
                    }
                }

                return result.ToString();
            }

            return Resources.GetString("no.usages");
        }
        
        private bool usagesFound()
        {
            // This total decides the text colour, the preview default and the OK label alike.
            return Parameters.getSearchResults().TotalUsageCount > 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.Resources.ResourceManager Resources
        {
            get 
            {
                // Created on first use and reused afterwards.
                if (resources == null)
                    resources = new System.Resources.ResourceManager(typeof(SafeDeleteDialog));
                return resources;
            }
        }

        protected override string HelpTopicKey
        {
            get { return "Help.Topic.SafeDeleteDialog"; }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SafeDeleteDialog));
            this.txtUsages = new System.Windows.Forms.RichTextBox();
            this.lvSubjects = new System.Windows.Forms.ListView();
            this.columnHeaderClassName = new System.Windows.Forms.ColumnHeader();
            this.lblSubjects = new System.Windows.Forms.Label();
            this.lblUsages = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
            this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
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
            this.cbPreview.Visible = ((bool)(resources.GetObject("cbPreview.Visible")));
            // 
            // btnHelp
            // 
            this.btnHelp.Location = ((System.Drawing.Point)(resources.GetObject("btnHelp.Location")));
            this.btnHelp.Name = "btnHelp";
            // 
            // txtUsages
            // 
            this.txtUsages.AccessibleDescription = resources.GetString("txtUsages.AccessibleDescription");
            this.txtUsages.AccessibleName = resources.GetString("txtUsages.AccessibleName");
            this.txtUsages.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtUsages.Anchor")));
            this.txtUsages.AutoSize = ((bool)(resources.GetObject("txtUsages.AutoSize")));
            this.txtUsages.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtUsages.BackgroundImage")));
            this.txtUsages.BulletIndent = ((int)(resources.GetObject("txtUsages.BulletIndent")));
            this.txtUsages.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtUsages.Dock")));
            this.txtUsages.Enabled = ((bool)(resources.GetObject("txtUsages.Enabled")));
            this.txtUsages.Font = ((System.Drawing.Font)(resources.GetObject("txtUsages.Font")));
            this.txtUsages.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtUsages.ImeMode")));
            this.txtUsages.Location = ((System.Drawing.Point)(resources.GetObject("txtUsages.Location")));
            this.txtUsages.MaxLength = ((int)(resources.GetObject("txtUsages.MaxLength")));
            this.txtUsages.Multiline = ((bool)(resources.GetObject("txtUsages.Multiline")));
            this.txtUsages.Name = "txtUsages";
            this.txtUsages.ReadOnly = true;
            this.txtUsages.RightMargin = ((int)(resources.GetObject("txtUsages.RightMargin")));
            this.txtUsages.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtUsages.RightToLeft")));
            this.txtUsages.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("txtUsages.ScrollBars")));
            this.txtUsages.Size = ((System.Drawing.Size)(resources.GetObject("txtUsages.Size")));
            this.txtUsages.TabIndex = ((int)(resources.GetObject("txtUsages.TabIndex")));
            this.txtUsages.Text = resources.GetString("txtUsages.Text");
            this.txtUsages.Visible = ((bool)(resources.GetObject("txtUsages.Visible")));
            this.txtUsages.WordWrap = ((bool)(resources.GetObject("txtUsages.WordWrap")));
            this.txtUsages.ZoomFactor = ((float)(resources.GetObject("txtUsages.ZoomFactor")));
            // 
            // lvSubjects
            // 
            this.lvSubjects.AccessibleDescription = resources.GetString("lvSubjects.AccessibleDescription");
            this.lvSubjects.AccessibleName = resources.GetString("lvSubjects.AccessibleName");
            this.lvSubjects.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("lvSubjects.Alignment")));
            this.lvSubjects.AllowColumnReorder = true;
            this.lvSubjects.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lvSubjects.Anchor")));
            this.lvSubjects.BackColor = System.Drawing.SystemColors.Control;
            this.lvSubjects.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lvSubjects.BackgroundImage")));
            this.lvSubjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderClassName});
            this.lvSubjects.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lvSubjects.Dock")));
            this.lvSubjects.Enabled = ((bool)(resources.GetObject("lvSubjects.Enabled")));
            this.lvSubjects.Font = ((System.Drawing.Font)(resources.GetObject("lvSubjects.Font")));
            this.lvSubjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSubjects.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lvSubjects.ImeMode")));
            this.lvSubjects.LabelWrap = ((bool)(resources.GetObject("lvSubjects.LabelWrap")));
            this.lvSubjects.Location = ((System.Drawing.Point)(resources.GetObject("lvSubjects.Location")));
            this.lvSubjects.Name = "lvSubjects";
            this.lvSubjects.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lvSubjects.RightToLeft")));
            this.lvSubjects.Size = ((System.Drawing.Size)(resources.GetObject("lvSubjects.Size")));
            this.lvSubjects.TabIndex = ((int)(resources.GetObject("lvSubjects.TabIndex")));
            this.lvSubjects.Text = resources.GetString("lvSubjects.Text");
            this.lvSubjects.View = System.Windows.Forms.View.Details;
            this.lvSubjects.Visible = ((bool)(resources.GetObject("lvSubjects.Visible")));
            // 
            // columnHeaderClassName
            // 
            this.columnHeaderClassName.Text = resources.GetString("columnHeaderClassName.Text");
            this.columnHeaderClassName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderClassName.TextAlign")));
            this.columnHeaderClassName.Width = ((int)(resources.GetObject("columnHeaderClassName.Width")));
            // 
            // lblSubjects
            // 
            this.lblSubjects.AccessibleDescription = resources.GetString("lblSubjects.AccessibleDescription");
            this.lblSubjects.AccessibleName = resources.GetString("lblSubjects.AccessibleName");
            this.lblSubjects.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSubjects.Anchor")));
            this.lblSubjects.AutoSize = ((bool)(resources.GetObject("lblSubjects.AutoSize")));
            this.lblSubjects.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSubjects.Dock")));
            this.lblSubjects.Enabled = ((bool)(resources.GetObject("lblSubjects.Enabled")));
            this.lblSubjects.Font = ((System.Drawing.Font)(resources.GetObject("lblSubjects.Font")));
            this.lblSubjects.Image = ((System.Drawing.Image)(resources.GetObject("lblSubjects.Image")));
            this.lblSubjects.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSubjects.ImageAlign")));
            this.lblSubjects.ImageIndex = ((int)(resources.GetObject("lblSubjects.ImageIndex")));
            this.lblSubjects.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSubjects.ImeMode")));
            this.lblSubjects.Location = ((System.Drawing.Point)(resources.GetObject("lblSubjects.Location")));
            this.lblSubjects.Name = "lblSubjects";
            this.lblSubjects.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSubjects.RightToLeft")));
            this.lblSubjects.Size = ((System.Drawing.Size)(resources.GetObject("lblSubjects.Size")));
            this.lblSubjects.TabIndex = ((int)(resources.GetObject("lblSubjects.TabIndex")));
            this.lblSubjects.Text = resources.GetString("lblSubjects.Text");
            this.lblSubjects.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSubjects.TextAlign")));
            this.lblSubjects.Visible = ((bool)(resources.GetObject("lblSubjects.Visible")));
            // 
            // lblUsages
            // 
            this.lblUsages.AccessibleDescription = resources.GetString("lblUsages.AccessibleDescription");
            this.lblUsages.AccessibleName = resources.GetString("lblUsages.AccessibleName");
            this.lblUsages.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblUsages.Anchor")));
            this.lblUsages.AutoSize = ((bool)(resources.GetObject("lblUsages.AutoSize")));
            this.lblUsages.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblUsages.Dock")));
            this.lblUsages.Enabled = ((bool)(resources.GetObject("lblUsages.Enabled")));
            this.lblUsages.Font = ((System.Drawing.Font)(resources.GetObject("lblUsages.Font")));
            this.lblUsages.Image = ((System.Drawing.Image)(resources.GetObject("lblUsages.Image")));
            this.lblUsages.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblUsages.ImageAlign")));
            this.lblUsages.ImageIndex = ((int)(resources.GetObject("lblUsages.ImageIndex")));
            this.lblUsages.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblUsages.ImeMode")));
            this.lblUsages.Location = ((System.Drawing.Point)(resources.GetObject("lblUsages.Location")));
            this.lblUsages.Name = "lblUsages";
            this.lblUsages.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblUsages.RightToLeft")));
            this.lblUsages.Size = ((System.Drawing.Size)(resources.GetObject("lblUsages.Size")));
            this.lblUsages.TabIndex = ((int)(resources.GetObject("lblUsages.TabIndex")));
            this.lblUsages.Text = resources.GetString("lblUsages.Text");
            this.lblUsages.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblUsages.TextAlign")));
            this.lblUsages.Visible = ((bool)(resources.GetObject("lblUsages.Visible")));
            // 
            // SafeDeleteDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.txtUsages);
            this.Controls.Add(this.lvSubjects);
            this.Controls.Add(this.lblSubjects);
            this.Controls.Add(this.lblUsages);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "SafeDeleteDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.lblUsages, 0);
            this.Controls.SetChildIndex(this.lblSubjects, 0);
            this.Controls.SetChildIndex(this.lvSubjects, 0);
            this.Controls.SetChildIndex(this.txtUsages, 0);
            this.Controls.SetChildIndex(this.cbPreview, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnHelp, 0);
            this.ResumeLayout(false);
            ldr.ResourceLoader.load_resources(this);
        }
		#endregion
	}
}
