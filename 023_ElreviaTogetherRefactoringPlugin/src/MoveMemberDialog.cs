/*
 * Shows the members to move as a checkable list and a destination text box, and keeps both in step
 * with the parameters object that Worker holds. fillControls builds the list from that object and
 * sizes the window. After that, every checkbox or destination change writes into the parameters
 * and then calls CheckState. The destination button fills the text box, and the text box's
 * TextChanged handler passes the value on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.move;
using com.elrevia.refactoring.plugins.movemem;
using com.elrevia.refactoring.service;
using Elrevia.Together.Refactoring.Platform.UI;
using Elrevia.Together.Refactoring.Plugins.UI.Util;

namespace Elrevia.Together.Refactoring.Plugins.UI
{
	public class MoveMemberDialog : RefactoringDialogBaseNew
	{
		private System.Windows.Forms.ColumnHeader columnHeaderClassName;
		private System.Windows.Forms.TextBox txtDestination;
		private System.Windows.Forms.Label lblNamespace;
		private System.Windows.Forms.Button btnDestination;
		private System.Windows.Forms.ListView lvSubjects;
		private System.Windows.Forms.Label lblSubjects;
		private System.ComponentModel.IContainer components;

		protected override string HelpTopicKey
		{
			get
			{
				return "Help.Topic.MoveDialog";
			}
		}

		public MoveMemberDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// A width of -1 makes the column fit its widest item, replacing the width loaded from
			// resources.
			columnHeaderClassName.Width = -1;

		}

		protected override void fillControls()
		{
			lvSubjects.SmallImageList = RefactoringImages.Instance.ImageList; 
			for (int i = 0; i < Parameters.MembersCount; i++)
			{
				MSInfo memberInfo = Parameters.getMemberInfo(i);
				int imageIndex = RefactoringImages.Instance.getElementImageIndex(memberInfo.getMember(Parameters.Source));
				ListViewItem item = new ListViewItem(Parameters.getPresentableSignature(memberInfo),imageIndex);
                item.Tag = memberInfo;
				item.Checked = memberInfo.Selected;
				lvSubjects.Items.Add(item);
			}
			// Adds 22 px per member and takes away 145, so 3 members shrink the client area by 79
			// px and 10 members grow it by 75 px.
			ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + 22 * Parameters.MembersCount - 145);
			txtDestination.Text = Parameters.Destination;
			// The handler is attached only after the loop, so filling the list never reaches it.
			lvSubjects.ItemCheck += new ItemCheckEventHandler(lvSubjects_ItemCheck);
		}

		private void lvSubjects_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// e.Index works as a member index because fillControls adds items in getMemberInfo
			// order. An Indeterminate value leaves Selected unchanged.
			MSInfo ms = Parameters.getMemberInfo(e.Index);
			if(e.NewValue == System.Windows.Forms.CheckState.Checked)
			{
				ms.Selected = true;
			}
			else if(e.NewValue == System.Windows.Forms.CheckState.Unchecked)
			{
				ms.Selected = false;
			}
			CheckState();
		}

		/// <summary>
		/// ItemCheck fires before the checkbox changes, so this reads Selected rather than
		/// item.Checked. Items that should be selected but are not turn blue. The list is repainted
		/// only when a colour actually changed.
		/// </summary>
		protected override void CheckState()
		{
			base.CheckState();
			bool changed = false;
			foreach(ListViewItem item in lvSubjects.Items)
			{
				MSInfo itemInfo = item.Tag as MSInfo;
				if(itemInfo != null)
				{
					Color textcolor = Color.Black;
					if(Parameters.shouldBeSelected(itemInfo.Signature) && !itemInfo.Selected)
					{
						Logger.getLogger().finest(item.Text+" should be selected, but not checked!");
						textcolor = Color.Blue;
					}
					if(item.ForeColor != textcolor)
					{
						item.ForeColor = textcolor;
						changed = true;
					}
				}
			}
			if(changed)
			{
				lvSubjects.Invalidate();
			}
		}

		protected MoveMemberParameters Parameters
		{
			get
			{
				// The cast throws if Worker holds parameters of another type.
				return (MoveMemberParameters)Worker.Parameters;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MoveMemberDialog));
			this.lvSubjects = new System.Windows.Forms.ListView();
			this.columnHeaderClassName = new System.Windows.Forms.ColumnHeader();
			this.btnDestination = new System.Windows.Forms.Button();
			this.txtDestination = new System.Windows.Forms.TextBox();
			this.lblNamespace = new System.Windows.Forms.Label();
			this.lblSubjects = new System.Windows.Forms.Label();
			this.SuspendLayout();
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
			// lvSubjects
			// 
			this.lvSubjects.AccessibleDescription = resources.GetString("lvSubjects.AccessibleDescription");
			this.lvSubjects.AccessibleName = resources.GetString("lvSubjects.AccessibleName");
			this.lvSubjects.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("lvSubjects.Alignment")));
			this.lvSubjects.AllowColumnReorder = true;
			this.lvSubjects.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lvSubjects.Anchor")));
			this.lvSubjects.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lvSubjects.BackgroundImage")));
			this.lvSubjects.CheckBoxes = true;
			this.lvSubjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeaderClassName});
			this.lvSubjects.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lvSubjects.Dock")));
			this.lvSubjects.Enabled = ((bool)(resources.GetObject("lvSubjects.Enabled")));
			this.lvSubjects.Font = ((System.Drawing.Font)(resources.GetObject("lvSubjects.Font")));
			this.lvSubjects.FullRowSelect = true;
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
			// btnDestination
			// 
			this.btnDestination.AccessibleDescription = resources.GetString("btnDestination.AccessibleDescription");
			this.btnDestination.AccessibleName = resources.GetString("btnDestination.AccessibleName");
			this.btnDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnDestination.Anchor")));
			this.btnDestination.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDestination.BackgroundImage")));
			this.btnDestination.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnDestination.Dock")));
			this.btnDestination.Enabled = ((bool)(resources.GetObject("btnDestination.Enabled")));
			this.btnDestination.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnDestination.FlatStyle")));
			this.btnDestination.Font = ((System.Drawing.Font)(resources.GetObject("btnDestination.Font")));
			this.btnDestination.Image = ((System.Drawing.Image)(resources.GetObject("btnDestination.Image")));
			this.btnDestination.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnDestination.ImageAlign")));
			this.btnDestination.ImageIndex = ((int)(resources.GetObject("btnDestination.ImageIndex")));
			this.btnDestination.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnDestination.ImeMode")));
			this.btnDestination.Location = ((System.Drawing.Point)(resources.GetObject("btnDestination.Location")));
			this.btnDestination.Name = "btnDestination";
			this.btnDestination.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnDestination.RightToLeft")));
			this.btnDestination.Size = ((System.Drawing.Size)(resources.GetObject("btnDestination.Size")));
			this.btnDestination.TabIndex = ((int)(resources.GetObject("btnDestination.TabIndex")));
			this.btnDestination.Text = resources.GetString("btnDestination.Text");
			this.btnDestination.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnDestination.TextAlign")));
			this.btnDestination.Visible = ((bool)(resources.GetObject("btnDestination.Visible")));
			this.btnDestination.Click += new System.EventHandler(this.btnDestination_Click);
			// 
			// txtDestination
			// 
			this.txtDestination.AccessibleDescription = resources.GetString("txtDestination.AccessibleDescription");
			this.txtDestination.AccessibleName = resources.GetString("txtDestination.AccessibleName");
			this.txtDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtDestination.Anchor")));
			this.txtDestination.AutoSize = ((bool)(resources.GetObject("txtDestination.AutoSize")));
			this.txtDestination.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtDestination.BackgroundImage")));
			this.txtDestination.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtDestination.Dock")));
			this.txtDestination.Enabled = ((bool)(resources.GetObject("txtDestination.Enabled")));
			this.txtDestination.Font = ((System.Drawing.Font)(resources.GetObject("txtDestination.Font")));
			this.txtDestination.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtDestination.ImeMode")));
			this.txtDestination.Location = ((System.Drawing.Point)(resources.GetObject("txtDestination.Location")));
			this.txtDestination.MaxLength = ((int)(resources.GetObject("txtDestination.MaxLength")));
			this.txtDestination.Multiline = ((bool)(resources.GetObject("txtDestination.Multiline")));
			this.txtDestination.Name = "txtDestination";
			this.txtDestination.PasswordChar = ((char)(resources.GetObject("txtDestination.PasswordChar")));
			this.txtDestination.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtDestination.RightToLeft")));
			this.txtDestination.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtDestination.ScrollBars")));
			this.txtDestination.Size = ((System.Drawing.Size)(resources.GetObject("txtDestination.Size")));
			this.txtDestination.TabIndex = ((int)(resources.GetObject("txtDestination.TabIndex")));
			this.txtDestination.Text = resources.GetString("txtDestination.Text");
			this.txtDestination.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtDestination.TextAlign")));
			this.txtDestination.Visible = ((bool)(resources.GetObject("txtDestination.Visible")));
			this.txtDestination.WordWrap = ((bool)(resources.GetObject("txtDestination.WordWrap")));
			this.txtDestination.TextChanged += new System.EventHandler(this.txtDestination_TextChanged);
			// 
			// lblNamespace
			// 
			this.lblNamespace.AccessibleDescription = resources.GetString("lblNamespace.AccessibleDescription");
			this.lblNamespace.AccessibleName = resources.GetString("lblNamespace.AccessibleName");
			this.lblNamespace.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblNamespace.Anchor")));
			this.lblNamespace.AutoSize = ((bool)(resources.GetObject("lblNamespace.AutoSize")));
			this.lblNamespace.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblNamespace.Dock")));
			this.lblNamespace.Enabled = ((bool)(resources.GetObject("lblNamespace.Enabled")));
			this.lblNamespace.Font = ((System.Drawing.Font)(resources.GetObject("lblNamespace.Font")));
			this.lblNamespace.Image = ((System.Drawing.Image)(resources.GetObject("lblNamespace.Image")));
			this.lblNamespace.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNamespace.ImageAlign")));
			this.lblNamespace.ImageIndex = ((int)(resources.GetObject("lblNamespace.ImageIndex")));
			this.lblNamespace.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblNamespace.ImeMode")));
			this.lblNamespace.Location = ((System.Drawing.Point)(resources.GetObject("lblNamespace.Location")));
			this.lblNamespace.Name = "lblNamespace";
			this.lblNamespace.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblNamespace.RightToLeft")));
			this.lblNamespace.Size = ((System.Drawing.Size)(resources.GetObject("lblNamespace.Size")));
			this.lblNamespace.TabIndex = ((int)(resources.GetObject("lblNamespace.TabIndex")));
			this.lblNamespace.Text = resources.GetString("lblNamespace.Text");
			this.lblNamespace.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNamespace.TextAlign")));
			this.lblNamespace.Visible = ((bool)(resources.GetObject("lblNamespace.Visible")));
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
			// MoveMemberDialog
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.lvSubjects);
			this.Controls.Add(this.btnDestination);
			this.Controls.Add(this.txtDestination);
			this.Controls.Add(this.lblNamespace);
			this.Controls.Add(this.lblSubjects);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "MoveMemberDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Controls.SetChildIndex(this.cbPreview, 0);
			this.Controls.SetChildIndex(this.lblSubjects, 0);
			this.Controls.SetChildIndex(this.lblNamespace, 0);
			this.Controls.SetChildIndex(this.txtDestination, 0);
			this.Controls.SetChildIndex(this.btnDestination, 0);
			this.Controls.SetChildIndex(this.lvSubjects, 0);
			this.Controls.SetChildIndex(this.btnOk, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnHelp, 0);
			this.ResumeLayout(false);
			ldr.ResourceLoader.load_resources(this);

		}
		#endregion

		private void txtDestination_TextChanged(object sender, System.EventArgs e)
		{
			Parameters.Destination = txtDestination.Text;
			CheckState();
		}

		private void btnDestination_Click(object sender, System.EventArgs e)
		{
			ClassOrStructChooser aChooser = new ClassOrStructChooser(Parameters.Project);
            SciClass contextClass = aChooser.Choose(this);
            // A null result leaves the text unchanged. Otherwise, setting Text passes the new
            // value on through txtDestination_TextChanged.
            if(contextClass != null)
				txtDestination.Text = contextClass.QualifiedName;
		}
	}
}
