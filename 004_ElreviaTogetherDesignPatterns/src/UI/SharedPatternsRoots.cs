/*
 * Shows a dialog for editing a list of folders that hold a ShortcutRegistry.xml file, starting
 * from the folders FolderGate reports. Add picks such a file and lists its folder unless that
 * folder is already listed, ignoring case. Remove drops the item last recorded by the selection
 * handler. OK copies the listed folders into the roots list that the Roots property returns, and
 * the button's DialogResult then closes the form; after Cancel, Roots stays empty.
 */
namespace Elrevia.Together.DesignPatterns.UI
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Elrevia.Together.DesignPatterns.Gate;

	public class SharedPatternsRoots : Form
	{
		private System.Windows.Forms.ListView listRoots;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btn_Add;
		private System.Windows.Forms.Button btn_Remove;
		private System.Windows.Forms.Button btn_Ok;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.ColumnHeader columnHeader;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Filled only by the OK handler, so it stays empty until OK is clicked.
		/// </summary>
		private ArrayList roots = new ArrayList();
		/// <summary>
		/// Set by the selection handler and read by Remove; it is null when nothing is selected.
		/// </summary>
		private System.Windows.Forms.ListViewItem selectedItem;

		public SharedPatternsRoots()
		{
			InitializeComponent();
			// Seeds the list with the folders already known, in the order FolderGate returns them.
			string[] currentRoots = FolderGate.GetInstance().GetSharedPatternHome();
			for (int i = 0; i < currentRoots.Length; i++)
			{
				listRoots.Items.Add(currentRoots[i]);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SharedPatternsRoots));
			this.listRoots = new System.Windows.Forms.ListView();
			this.columnHeader = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.btn_Add = new System.Windows.Forms.Button();
			this.btn_Remove = new System.Windows.Forms.Button();
			this.btn_Ok = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listRoots
			// 
			this.listRoots.AccessibleDescription = resources.GetString("listRoots.AccessibleDescription");
			this.listRoots.AccessibleName = resources.GetString("listRoots.AccessibleName");
			this.listRoots.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listRoots.Alignment")));
			this.listRoots.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listRoots.Anchor")));
			this.listRoots.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listRoots.BackgroundImage")));
			this.listRoots.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																								this.columnHeader});
			this.listRoots.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listRoots.Dock")));
			this.listRoots.Enabled = ((bool)(resources.GetObject("listRoots.Enabled")));
			this.listRoots.Font = ((System.Drawing.Font)(resources.GetObject("listRoots.Font")));
			this.listRoots.HideSelection = false;
			this.listRoots.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listRoots.ImeMode")));
			this.listRoots.LabelWrap = ((bool)(resources.GetObject("listRoots.LabelWrap")));
			this.listRoots.Location = ((System.Drawing.Point)(resources.GetObject("listRoots.Location")));
			this.listRoots.MultiSelect = false;
			this.listRoots.Name = "listRoots";
			this.listRoots.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listRoots.RightToLeft")));
			this.listRoots.Size = ((System.Drawing.Size)(resources.GetObject("listRoots.Size")));
			this.listRoots.TabIndex = ((int)(resources.GetObject("listRoots.TabIndex")));
			this.listRoots.Text = resources.GetString("listRoots.Text");
			this.listRoots.View = System.Windows.Forms.View.Details;
			this.listRoots.Visible = ((bool)(resources.GetObject("listRoots.Visible")));
			this.listRoots.SelectedIndexChanged += new System.EventHandler(this.listRoots_SelectedIndexChanged);
			// 
			// columnHeader
			// 
			this.columnHeader.Text = resources.GetString("columnHeader.Text");
			this.columnHeader.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader.TextAlign")));
			this.columnHeader.Width = ((int)(resources.GetObject("columnHeader.Width")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// btn_Add
			// 
			this.btn_Add.AccessibleDescription = resources.GetString("btn_Add.AccessibleDescription");
			this.btn_Add.AccessibleName = resources.GetString("btn_Add.AccessibleName");
			this.btn_Add.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Add.Anchor")));
			this.btn_Add.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Add.BackgroundImage")));
			this.btn_Add.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Add.Dock")));
			this.btn_Add.Enabled = ((bool)(resources.GetObject("btn_Add.Enabled")));
			this.btn_Add.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Add.FlatStyle")));
			this.btn_Add.Font = ((System.Drawing.Font)(resources.GetObject("btn_Add.Font")));
			this.btn_Add.Image = ((System.Drawing.Image)(resources.GetObject("btn_Add.Image")));
			this.btn_Add.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Add.ImageAlign")));
			this.btn_Add.ImageIndex = ((int)(resources.GetObject("btn_Add.ImageIndex")));
			this.btn_Add.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Add.ImeMode")));
			this.btn_Add.Location = ((System.Drawing.Point)(resources.GetObject("btn_Add.Location")));
			this.btn_Add.Name = "btn_Add";
			this.btn_Add.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Add.RightToLeft")));
			this.btn_Add.Size = ((System.Drawing.Size)(resources.GetObject("btn_Add.Size")));
			this.btn_Add.TabIndex = ((int)(resources.GetObject("btn_Add.TabIndex")));
			this.btn_Add.Text = resources.GetString("btn_Add.Text");
			this.btn_Add.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Add.TextAlign")));
			this.btn_Add.Visible = ((bool)(resources.GetObject("btn_Add.Visible")));
			this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
			// 
			// btn_Remove
			// 
			this.btn_Remove.AccessibleDescription = resources.GetString("btn_Remove.AccessibleDescription");
			this.btn_Remove.AccessibleName = resources.GetString("btn_Remove.AccessibleName");
			this.btn_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Remove.Anchor")));
			this.btn_Remove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Remove.BackgroundImage")));
			this.btn_Remove.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Remove.Dock")));
			this.btn_Remove.Enabled = ((bool)(resources.GetObject("btn_Remove.Enabled")));
			this.btn_Remove.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Remove.FlatStyle")));
			this.btn_Remove.Font = ((System.Drawing.Font)(resources.GetObject("btn_Remove.Font")));
			this.btn_Remove.Image = ((System.Drawing.Image)(resources.GetObject("btn_Remove.Image")));
			this.btn_Remove.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Remove.ImageAlign")));
			this.btn_Remove.ImageIndex = ((int)(resources.GetObject("btn_Remove.ImageIndex")));
			this.btn_Remove.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Remove.ImeMode")));
			this.btn_Remove.Location = ((System.Drawing.Point)(resources.GetObject("btn_Remove.Location")));
			this.btn_Remove.Name = "btn_Remove";
			this.btn_Remove.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Remove.RightToLeft")));
			this.btn_Remove.Size = ((System.Drawing.Size)(resources.GetObject("btn_Remove.Size")));
			this.btn_Remove.TabIndex = ((int)(resources.GetObject("btn_Remove.TabIndex")));
			this.btn_Remove.Text = resources.GetString("btn_Remove.Text");
			this.btn_Remove.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Remove.TextAlign")));
			this.btn_Remove.Visible = ((bool)(resources.GetObject("btn_Remove.Visible")));
			this.btn_Remove.Click += new System.EventHandler(this.btn_Remove_Click);
			// 
			// btn_Ok
			// 
			this.btn_Ok.AccessibleDescription = resources.GetString("btn_Ok.AccessibleDescription");
			this.btn_Ok.AccessibleName = resources.GetString("btn_Ok.AccessibleName");
			this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Ok.Anchor")));
			this.btn_Ok.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Ok.BackgroundImage")));
			this.btn_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_Ok.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Ok.Dock")));
			this.btn_Ok.Enabled = ((bool)(resources.GetObject("btn_Ok.Enabled")));
			this.btn_Ok.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Ok.FlatStyle")));
			this.btn_Ok.Font = ((System.Drawing.Font)(resources.GetObject("btn_Ok.Font")));
			this.btn_Ok.Image = ((System.Drawing.Image)(resources.GetObject("btn_Ok.Image")));
			this.btn_Ok.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Ok.ImageAlign")));
			this.btn_Ok.ImageIndex = ((int)(resources.GetObject("btn_Ok.ImageIndex")));
			this.btn_Ok.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Ok.ImeMode")));
			this.btn_Ok.Location = ((System.Drawing.Point)(resources.GetObject("btn_Ok.Location")));
			this.btn_Ok.Name = "btn_Ok";
			this.btn_Ok.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Ok.RightToLeft")));
			this.btn_Ok.Size = ((System.Drawing.Size)(resources.GetObject("btn_Ok.Size")));
			this.btn_Ok.TabIndex = ((int)(resources.GetObject("btn_Ok.TabIndex")));
			this.btn_Ok.Text = resources.GetString("btn_Ok.Text");
			this.btn_Ok.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Ok.TextAlign")));
			this.btn_Ok.Visible = ((bool)(resources.GetObject("btn_Ok.Visible")));
			this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.AccessibleDescription = resources.GetString("btn_Cancel.AccessibleDescription");
			this.btn_Cancel.AccessibleName = resources.GetString("btn_Cancel.AccessibleName");
			this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Cancel.Anchor")));
			this.btn_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.BackgroundImage")));
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Cancel.Dock")));
			this.btn_Cancel.Enabled = ((bool)(resources.GetObject("btn_Cancel.Enabled")));
			this.btn_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Cancel.FlatStyle")));
			this.btn_Cancel.Font = ((System.Drawing.Font)(resources.GetObject("btn_Cancel.Font")));
			this.btn_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.Image")));
			this.btn_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Cancel.ImageAlign")));
			this.btn_Cancel.ImageIndex = ((int)(resources.GetObject("btn_Cancel.ImageIndex")));
			this.btn_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Cancel.ImeMode")));
			this.btn_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("btn_Cancel.Location")));
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Cancel.RightToLeft")));
			this.btn_Cancel.Size = ((System.Drawing.Size)(resources.GetObject("btn_Cancel.Size")));
			this.btn_Cancel.TabIndex = ((int)(resources.GetObject("btn_Cancel.TabIndex")));
			this.btn_Cancel.Text = resources.GetString("btn_Cancel.Text");
			this.btn_Cancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Cancel.TextAlign")));
			this.btn_Cancel.Visible = ((bool)(resources.GetObject("btn_Cancel.Visible")));
			// 
			// SharedPatternsRoots
			// 
			this.AcceptButton = this.btn_Ok;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Ok);
			this.Controls.Add(this.btn_Remove);
			this.Controls.Add(this.btn_Add);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listRoots);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SharedPatternsRoots";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
			ldr.ResourceLoader.load_resources(this);
		}
		#endregion

		private void btn_Add_Click(object sender, System.EventArgs e)
		{
			try
			{
				using (OpenFileDialog openDialog = new OpenFileDialog())
				{
					openDialog.CheckFileExists = true;
					openDialog.RestoreDirectory = true;
					openDialog.Filter = DPResources.GetString("$shared.patterns.file.filter", "ShortcutRegistry.xml");
					openDialog.Title = DPResources.GetString("$shared.patterns.file.title");
					if (openDialog.ShowDialog() == DialogResult.OK)
					{
						string fileName = openDialog.FileName;
						// Splits at whichever separator comes last, so
						// "C:\a\b\ShortcutRegistry.xml" gives the path "C:\a\b" and the file
						// "ShortcutRegistry.xml".
						int separator1 = fileName.LastIndexOf("\\");
						int separator2 = fileName.LastIndexOf("/");
						string path = fileName.Substring(0, Math.Max(separator1, separator2));
						string file = fileName.Substring(Math.Max(separator1, separator2) + 1);
						// A file with any other name is ignored without a message.
						if (file.ToLower().Equals("ShortcutRegistry.xml".ToLower()))
						{
							bool alreadyListed = false;
							// Compares without case, so "C:\A" and "c:\a" count as the same folder
							// and are listed once.
							for (int i = 0; i < listRoots.Items.Count; i++)
							{
								if (listRoots.Items[i].Text.ToLower().Equals(path.ToLower()))
								{
									alreadyListed = true;
									break;
								}
							}
							if (!alreadyListed)
							{
								listRoots.BeginUpdate();
								listRoots.Items.Add(path);
								listRoots.EndUpdate();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >=  Tracer.ERROR) 
				{
					 Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		private void btn_Remove_Click(object sender, System.EventArgs e)
		{
			try
			{
				listRoots.BeginUpdate();
				// Removing null or an item that is no longer in the list leaves the list
				// unchanged.
				listRoots.Items.Remove(this.selectedItem);
				listRoots.EndUpdate();
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >=  Tracer.ERROR) 
				{
					 Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		private void listRoots_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// MultiSelect is off, so at most one item can be selected.
				if (listRoots.SelectedItems.Count > 0)
				{
					this.selectedItem = listRoots.SelectedItems[0];
					btn_Remove.Enabled = true;
				}
				else
				{
					this.selectedItem = null;
					btn_Remove.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >=  Tracer.ERROR) 
				{
					 Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		private void btn_Ok_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Clearing first means a second OK click replaces the earlier snapshot instead of
				// adding to it.
				roots.Clear();
				for (int i = 0; i < listRoots.Items.Count; i++)
				{
					roots.Add(listRoots.Items[i].Text);
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >=  Tracer.ERROR) 
				{
					 Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		internal string[] Roots
		{
			get
			{
				// Returns a new array, so callers cannot change roots through it.
				return roots.ToArray(typeof(string)) as string[];
			}
		}
	}
}
