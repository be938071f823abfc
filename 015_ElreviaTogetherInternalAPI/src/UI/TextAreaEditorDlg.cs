/*
 * A dialog for editing a multi-line string: the caller sets TextValue, shows the form, then reads
 * TextValue back, with OK and Cancel closing it through their DialogResult.
 */
namespace Elrevia.Together.InternalAPI.UI
{
	using System.Drawing;
	using System.Windows.Forms;

	public class TextAreaEditorDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textArea;
		private System.Windows.Forms.Button  cancelBt;
		private System.Windows.Forms.Button  okBt;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TextAreaEditorDlg()
		{
			// Runs before InitializeComponent, so before any control exists.
			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reads and writes the text box directly; no separate copy is kept.
		/// </summary>
		public string TextValue
		{
			get { return textArea.Text; }
			set { textArea.Text = value; }
		}


		#region Windows Form Designer generated code


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextAreaEditorDlg));
			this.textArea = new System.Windows.Forms.TextBox();
			this.cancelBt = new System.Windows.Forms.Button();
			this.okBt = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textArea
			// 
			this.textArea.AcceptsReturn = true;
			this.textArea.AcceptsTab = true;
			this.textArea.AccessibleDescription = ((string)(resources.GetString("textArea.AccessibleDescription")));
			this.textArea.AccessibleName = ((string)(resources.GetString("textArea.AccessibleName")));
			this.textArea.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textArea.Anchor")));
			this.textArea.AutoSize = ((bool)(resources.GetObject("textArea.AutoSize")));
			this.textArea.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textArea.BackgroundImage")));
			this.textArea.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textArea.Dock")));
			this.textArea.Enabled = ((bool)(resources.GetObject("textArea.Enabled")));
			this.textArea.Font = ((System.Drawing.Font)(resources.GetObject("textArea.Font")));
			this.textArea.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textArea.ImeMode")));
			this.textArea.Location = ((System.Drawing.Point)(resources.GetObject("textArea.Location")));
			this.textArea.MaxLength = ((int)(resources.GetObject("textArea.MaxLength")));
			this.textArea.Multiline = ((bool)(resources.GetObject("textArea.Multiline")));
			this.textArea.Name = "textArea";
			this.textArea.PasswordChar = ((char)(resources.GetObject("textArea.PasswordChar")));
			this.textArea.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textArea.RightToLeft")));
			this.textArea.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textArea.ScrollBars")));
			this.textArea.Size = ((System.Drawing.Size)(resources.GetObject("textArea.Size")));
			this.textArea.TabIndex = ((int)(resources.GetObject("textArea.TabIndex")));
			this.textArea.Text = resources.GetString("textArea.Text");
			this.textArea.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textArea.TextAlign")));
			this.textArea.Visible = ((bool)(resources.GetObject("textArea.Visible")));
			this.textArea.WordWrap = ((bool)(resources.GetObject("textArea.WordWrap")));
			this.textArea.KeyDown += new KeyEventHandler(textArea_KeyDown);
			// 
			// cancelBt
			// 
			this.cancelBt.AccessibleDescription = ((string)(resources.GetString("cancelBt.AccessibleDescription")));
			this.cancelBt.AccessibleName = ((string)(resources.GetString("cancelBt.AccessibleName")));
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
			// okBt
			// 
			this.okBt.AccessibleDescription = ((string)(resources.GetString("okBt.AccessibleDescription")));
			this.okBt.AccessibleName = ((string)(resources.GetString("okBt.AccessibleName")));
			this.okBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okBt.Anchor")));
			this.okBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okBt.BackgroundImage")));
			this.okBt.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okBt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("okBt.Dock")));
			this.okBt.Enabled = ((bool)(resources.GetObject("okBt.Enabled")));
			this.okBt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("okBt.FlatStyle")));
			this.okBt.Font = ((System.Drawing.Font)(resources.GetObject("okBt.Font")));
			this.okBt.Image = ((System.Drawing.Image)(resources.GetObject("okBt.Image")));
			this.okBt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okBt.ImageAlign")));
			this.okBt.ImageIndex = ((int)(resources.GetObject("okBt.ImageIndex")));
			this.okBt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("okBt.ImeMode")));
			this.okBt.Location = ((System.Drawing.Point)(resources.GetObject("okBt.Location")));
			this.okBt.Name = "okBt";
			this.okBt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("okBt.RightToLeft")));
			this.okBt.Size = ((System.Drawing.Size)(resources.GetObject("okBt.Size")));
			this.okBt.TabIndex = ((int)(resources.GetObject("okBt.TabIndex")));
			this.okBt.Text = resources.GetString("okBt.Text");
			this.okBt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okBt.TextAlign")));
			this.okBt.Visible = ((bool)(resources.GetObject("okBt.Visible")));
			// 
			// TextAreaEditorDlg
			// 
			this.AcceptButton = this.okBt;
			this.AccessibleDescription = ((string)(resources.GetString("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetString("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.cancelBt;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.okBt);
			this.Controls.Add(this.cancelBt);
			this.Controls.Add(this.textArea);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "TextAreaEditorDlg";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
			ldr.f.load_resources(this);
		}
		#endregion

		/// <summary>
		/// The text box accepts Return and Tab itself, so the dialog's shortcuts are handled here
		/// instead.
		/// </summary>
		private void textArea_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case System.Windows.Forms.Keys.Escape :
					cancelBt.PerformClick();
					break;
				// A plain Return inserts a newline; only Shift+Return or Ctrl+Return confirms with
				// OK.
				case System.Windows.Forms.Keys.Return :
					if (e.Shift || e.Control)
						okBt.PerformClick();
					break;
			}
		}
	}
}
