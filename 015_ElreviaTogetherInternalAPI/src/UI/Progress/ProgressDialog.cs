/*
 * Shows a progress bar, a text label and a Cancel button, with their layout and texts read from
 * the form's resources. Callers move the bar and change the label through Progress.
 */
using System;
using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.InternalAPI.UI.Progress {
	public class ProgressDialog : System.Windows.Forms.Form	{
		private System.Windows.Forms.ProgressBar myProgressBar;
		private System.Windows.Forms.Button myCancelButton;
		private System.Windows.Forms.Label myLabel;
		
		public ProgressDialog()
		{
			// This runs before InitializeComponent, which reads every text and layout value from
			// resources.
			IdeService.Instance.InitLocale();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Update();
		}

		/// <summary>
		/// The maximum is set only here. The parameterless constructor leaves the bar's range as
		/// the resources or the ProgressBar defaults set it.
		/// </summary>
		public ProgressDialog(int total): this()
		{
			myProgressBar.Maximum = total;
			myProgressBar.Step = 1;
		}


		/// <summary>
		/// The step must lie between the bar's Minimum and Maximum, or ProgressBar throws
		/// ArgumentOutOfRangeException. Update repaints the label at once.
		/// </summary>
		public void Progress(int step, string label) {
			myProgressBar.Value = step;
			myLabel.Text = label;
			myLabel.Update();
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}
		
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(ProgressDialog));
			myProgressBar = new System.Windows.Forms.ProgressBar();
			myCancelButton = new System.Windows.Forms.Button();
			myLabel = new System.Windows.Forms.Label();
			
			SuspendLayout();
			// 
			// myProgressBar
			// 
			myProgressBar.AccessibleDescription = ((string)(resources.GetString("myProgressBar.AccessibleDescription")));
			myProgressBar.AccessibleName = ((string)(resources.GetString("myProgressBar.AccessibleName")));
			myProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myProgressBar.Anchor")));
			myProgressBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myProgressBar.BackgroundImage")));
			myProgressBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myProgressBar.Dock")));
			myProgressBar.Enabled = ((bool)(resources.GetObject("myProgressBar.Enabled")));
			myProgressBar.Font = ((System.Drawing.Font)(resources.GetObject("myProgressBar.Font")));
			myProgressBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myProgressBar.ImeMode")));
			myProgressBar.Location = ((System.Drawing.Point)(resources.GetObject("myProgressBar.Location")));
			myProgressBar.Name = "myProgressBar";
			myProgressBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myProgressBar.RightToLeft")));
			myProgressBar.Size = ((System.Drawing.Size)(resources.GetObject("myProgressBar.Size")));
			myProgressBar.TabIndex = ((int)(resources.GetObject("myProgressBar.TabIndex")));
			myProgressBar.Text = resources.GetString("myProgressBar.Text");
			myProgressBar.Visible = ((bool)(resources.GetObject("myProgressBar.Visible")));
			// 
			// myCancelButton
			// 
			myCancelButton.AccessibleDescription = ((string)(resources.GetString("myCancelButton.AccessibleDescription")));
			myCancelButton.AccessibleName = ((string)(resources.GetString("myCancelButton.AccessibleName")));
			myCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myCancelButton.Anchor")));
			myCancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myCancelButton.BackgroundImage")));
			myCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			myCancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myCancelButton.Dock")));
			myCancelButton.Enabled = ((bool)(resources.GetObject("myCancelButton.Enabled")));
			myCancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("myCancelButton.FlatStyle")));
			myCancelButton.Font = ((System.Drawing.Font)(resources.GetObject("myCancelButton.Font")));
			myCancelButton.Image = ((System.Drawing.Image)(resources.GetObject("myCancelButton.Image")));
			myCancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myCancelButton.ImageAlign")));
			myCancelButton.ImageIndex = ((int)(resources.GetObject("myCancelButton.ImageIndex")));
			myCancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myCancelButton.ImeMode")));
			myCancelButton.Location = ((System.Drawing.Point)(resources.GetObject("myCancelButton.Location")));
			myCancelButton.Name = "myCancelButton";
			myCancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myCancelButton.RightToLeft")));
			myCancelButton.Size = ((System.Drawing.Size)(resources.GetObject("myCancelButton.Size")));
			myCancelButton.TabIndex = ((int)(resources.GetObject("myCancelButton.TabIndex")));
			myCancelButton.Text = resources.GetString("myCancelButton.Text");
			myCancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myCancelButton.TextAlign")));
			myCancelButton.Visible = ((bool)(resources.GetObject("myCancelButton.Visible")));
			myCancelButton.Click += new System.EventHandler(myCancelButton_Click);
			// 
			// myLabel
			// 
			myLabel.AccessibleDescription = ((string)(resources.GetString("myLabel.AccessibleDescription")));
			myLabel.AccessibleName = ((string)(resources.GetString("myLabel.AccessibleName")));
			myLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myLabel.Anchor")));
			myLabel.AutoSize = ((bool)(resources.GetObject("myLabel.AutoSize")));
			myLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myLabel.Dock")));
			myLabel.Enabled = ((bool)(resources.GetObject("myLabel.Enabled")));
			myLabel.Font = ((System.Drawing.Font)(resources.GetObject("myLabel.Font")));
			myLabel.Image = ((System.Drawing.Image)(resources.GetObject("myLabel.Image")));
			myLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myLabel.ImageAlign")));
			myLabel.ImageIndex = ((int)(resources.GetObject("myLabel.ImageIndex")));
			myLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myLabel.ImeMode")));
			myLabel.Location = ((System.Drawing.Point)(resources.GetObject("myLabel.Location")));
			myLabel.Name = "myLabel";
			myLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myLabel.RightToLeft")));
			myLabel.Size = ((System.Drawing.Size)(resources.GetObject("myLabel.Size")));
			myLabel.TabIndex = ((int)(resources.GetObject("myLabel.TabIndex")));
			myLabel.Text = resources.GetString("myLabel.Text");
			myLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myLabel.TextAlign")));
			myLabel.Visible = ((bool)(resources.GetObject("myLabel.Visible")));
			// 
			// ProgressDialog
			// 
			this.AccessibleDescription = ((string)(resources.GetString("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetString("$this.AccessibleName")));
			AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			CancelButton = myCancelButton;
			ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			Controls.Add(myLabel);
			Controls.Add(myCancelButton);
			Controls.Add(myProgressBar);
			Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			MaximizeBox = false;
			MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			MinimizeBox = false;
			MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			Name = "ProgressDialog";
			RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			ShowInTaskbar = false;
			StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			Text = resources.GetString("$this.Text");
			ResumeLayout(false);
			ldr.f.load_resources(this);
		}
		#endregion
		
		/// <summary>
		/// The button's DialogResult is Cancel and it is also the form's CancelButton, so Esc or a
		/// click ends a ShowDialog with DialogResult.Cancel.
		/// </summary>
		private void myCancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
