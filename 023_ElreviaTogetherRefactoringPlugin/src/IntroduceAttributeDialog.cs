/*
 * Edits the options of an introduce-field refactoring in a form. fillControls copies the values
 * held by Worker.Parameters into the controls. Each control's change handler, wired in
 * InitializeComponent, writes the new value straight back into that same parameters object and
 * then calls CheckState. So the parameters object is the shared state and the controls only mirror
 * it. Options the parameters report as not enabled are shown disabled, and the initialization list
 * is filled only when initialization is enabled.
 */
#pragma warning disable 1591
namespace Elrevia.Together.Refactoring.Plugins.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;
    using com.elrevia.refactoring.plugins.util.sci;
	using com.elrevia.refactoring.plugins.introduce;
	using com.elrevia.refactoring.plugins.util;
	using com.elrevia.refactoring.plugins;
	using com.elrevia.refactoring;
	using Elrevia.Together.Refactoring.Plugins;

	/// <summary>
	/// This dialog is used for introduce field refactoring. User can choose name
	/// for field, replacing flag, visibility, static flag and initialization place.
	/// Some of this options (visibility, static flag) may be not available for some
	/// languages.
	/// </summary>
	public class IntroduceAttributeDialog : Util.RefactoringDialogBaseNew
	{
		private System.Windows.Forms.CheckBox cbReplace;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVisibility;
		private System.Windows.Forms.CheckBox cbStatic;
		private System.Windows.Forms.ComboBox cmbVisibility;
		private System.Windows.Forms.ComboBox cmbInit;
		private System.Windows.Forms.Label lblInit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
		public IntroduceAttributeDialog()
		{
			// InitializeComponent must run first so the controls exist and their change handlers
			// are attached.
			InitializeComponent();
			//To prevent automatic form closing while OK button is pressed
			DialogResult = DialogResult.None;
		}

		/// <summary>
		/// Fill controls with current values
		/// </summary>
		protected override void fillControls()
		{
			// Assigning Text raises TextChanged, so NameChanged runs here, writes the same name
			// back and calls CheckState.
			txtName.Text = Parameters.Name;
			
			// Enabled and Checked are set separately, so a disabled box still shows the stored
			// flag but the user cannot change it.
			cbReplace.Enabled = Parameters.isReplaceEnabled();
			cbReplace.Checked = Parameters.Replace;
			
			cbStatic.Enabled = Parameters.isStaticEnabled();
			cbStatic.Checked = Parameters.isStatic();
			
			// The items are the Visibility values themselves, which lets VisibilityChanged cast
			// SelectedItem back directly.
			Visibility[] visibilities = Parameters.Visibilities;
			cmbVisibility.Items.AddRange (visibilities);
			Visibility currentVisibility = Parameters.Visibility;
			// The loop does not stop at a match, so the last matching index wins. If nothing
			// matches, no index is set here and VisibilityChanged is not raised.
			for (int i = 0; i < visibilities.Length; i++)
				if (currentVisibility == visibilities[i])
					cmbVisibility.SelectedIndex = i;
				
			cmbInit.Enabled = Parameters.isInitializationEnabled();
			// When initialization is disabled the list stays empty and no initialization is read
			// from the parameters.
			if (Parameters.isInitializationEnabled())
			{
				IntroduceAttributeParameters.Initialization[] initValues = Parameters.Initializations;
				cmbInit.Items.AddRange (initValues);
				IntroduceAttributeParameters.Initialization currentInit = Parameters.getInitialization();
				// Same selection rule as for visibilities. Setting SelectedIndex raises
				// SelectedIndexChanged, which runs InitChanged and stores the value back.
				for (int i = 0; i < initValues.Length; i++)
					if (currentInit == initValues[i])
						cmbInit.SelectedIndex = i;
			}
		}
		
		/// <summary>
		/// Return parameters for introduce attribute refactoring
		/// </summary>
		protected IntroduceAttributeParameters Parameters
		{
			get
			{
				// Every read and write in this dialog goes through this cast of the worker's
				// parameters.
				return (IntroduceAttributeParameters)Worker.Parameters;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IntroduceAttributeDialog));
			this.cbReplace = new System.Windows.Forms.CheckBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.cmbVisibility = new System.Windows.Forms.ComboBox();
			this.lblVisibility = new System.Windows.Forms.Label();
			this.cbStatic = new System.Windows.Forms.CheckBox();
			this.cmbInit = new System.Windows.Forms.ComboBox();
			this.lblInit = new System.Windows.Forms.Label();
			this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
            this.btnOk.Name = "btnOk";
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            this.cbPreview.Location = ((System.Drawing.Point)(resources.GetObject("cbPreview.Location")));
            this.cbPreview.Name = "cbPreview";
            this.cbPreview.Visible = ((bool)(resources.GetObject("cbPreview.Visible")));
            this.btnHelp.Location = ((System.Drawing.Point)(resources.GetObject("btnHelp.Location")));
            this.btnHelp.Name = "btnHelp";
            // 
            // cbReplace
            // 
            this.cbReplace.AccessibleDescription = resources.GetString("cbReplace.AccessibleDescription");
            this.cbReplace.AccessibleName = resources.GetString("cbReplace.AccessibleName");
            this.cbReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbReplace.Anchor")));
            this.cbReplace.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbReplace.Appearance")));
            this.cbReplace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbReplace.BackgroundImage")));
            this.cbReplace.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbReplace.CheckAlign")));
            this.cbReplace.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbReplace.Dock")));
            this.cbReplace.Enabled = ((bool)(resources.GetObject("cbReplace.Enabled")));
            this.cbReplace.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbReplace.FlatStyle")));
            this.cbReplace.Font = ((System.Drawing.Font)(resources.GetObject("cbReplace.Font")));
            this.cbReplace.Image = ((System.Drawing.Image)(resources.GetObject("cbReplace.Image")));
            this.cbReplace.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbReplace.ImageAlign")));
            this.cbReplace.ImageIndex = ((int)(resources.GetObject("cbReplace.ImageIndex")));
            this.cbReplace.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbReplace.ImeMode")));
            this.cbReplace.Location = ((System.Drawing.Point)(resources.GetObject("cbReplace.Location")));
            this.cbReplace.Name = "cbReplace";
            this.cbReplace.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbReplace.RightToLeft")));
            this.cbReplace.Size = ((System.Drawing.Size)(resources.GetObject("cbReplace.Size")));
            this.cbReplace.TabIndex = ((int)(resources.GetObject("cbReplace.TabIndex")));
            this.cbReplace.Text = resources.GetString("cbReplace.Text");
            this.cbReplace.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbReplace.TextAlign")));
            this.cbReplace.Visible = ((bool)(resources.GetObject("cbReplace.Visible")));
            this.cbReplace.CheckedChanged += new System.EventHandler(this.ReplaceChanged);
            // 
            // txtName
            // 
            this.txtName.AccessibleDescription = resources.GetString("txtName.AccessibleDescription");
            this.txtName.AccessibleName = resources.GetString("txtName.AccessibleName");
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtName.Anchor")));
            this.txtName.AutoSize = ((bool)(resources.GetObject("txtName.AutoSize")));
            this.txtName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtName.BackgroundImage")));
            this.txtName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtName.Dock")));
            this.txtName.Enabled = ((bool)(resources.GetObject("txtName.Enabled")));
            this.txtName.Font = ((System.Drawing.Font)(resources.GetObject("txtName.Font")));
            this.txtName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtName.ImeMode")));
            this.txtName.Location = ((System.Drawing.Point)(resources.GetObject("txtName.Location")));
            this.txtName.MaxLength = ((int)(resources.GetObject("txtName.MaxLength")));
            this.txtName.Multiline = ((bool)(resources.GetObject("txtName.Multiline")));
            this.txtName.Name = "txtName";
            this.txtName.PasswordChar = ((char)(resources.GetObject("txtName.PasswordChar")));
            this.txtName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtName.RightToLeft")));
            this.txtName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtName.ScrollBars")));
            this.txtName.Size = ((System.Drawing.Size)(resources.GetObject("txtName.Size")));
            this.txtName.TabIndex = ((int)(resources.GetObject("txtName.TabIndex")));
            this.txtName.Text = resources.GetString("txtName.Text");
            this.txtName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtName.TextAlign")));
            this.txtName.Visible = ((bool)(resources.GetObject("txtName.Visible")));
            this.txtName.WordWrap = ((bool)(resources.GetObject("txtName.WordWrap")));
            this.txtName.TextChanged += new System.EventHandler(this.NameChanged);
            // 
            // lblName
            // 
            this.lblName.AccessibleDescription = resources.GetString("lblName.AccessibleDescription");
            this.lblName.AccessibleName = resources.GetString("lblName.AccessibleName");
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblName.Anchor")));
            this.lblName.AutoSize = ((bool)(resources.GetObject("lblName.AutoSize")));
            this.lblName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblName.Dock")));
            this.lblName.Enabled = ((bool)(resources.GetObject("lblName.Enabled")));
            this.lblName.Font = ((System.Drawing.Font)(resources.GetObject("lblName.Font")));
            this.lblName.Image = ((System.Drawing.Image)(resources.GetObject("lblName.Image")));
            this.lblName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblName.ImageAlign")));
            this.lblName.ImageIndex = ((int)(resources.GetObject("lblName.ImageIndex")));
            this.lblName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblName.ImeMode")));
            this.lblName.Location = ((System.Drawing.Point)(resources.GetObject("lblName.Location")));
            this.lblName.Name = "lblName";
            this.lblName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblName.RightToLeft")));
            this.lblName.Size = ((System.Drawing.Size)(resources.GetObject("lblName.Size")));
            this.lblName.TabIndex = ((int)(resources.GetObject("lblName.TabIndex")));
            this.lblName.Text = resources.GetString("lblName.Text");
            this.lblName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblName.TextAlign")));
            this.lblName.Visible = ((bool)(resources.GetObject("lblName.Visible")));
            // 
            // cmbVisibility
            // 
            this.cmbVisibility.AccessibleDescription = resources.GetString("cmbVisibility.AccessibleDescription");
            this.cmbVisibility.AccessibleName = resources.GetString("cmbVisibility.AccessibleName");
            this.cmbVisibility.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbVisibility.Anchor")));
            this.cmbVisibility.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbVisibility.BackgroundImage")));
            this.cmbVisibility.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbVisibility.Dock")));
            this.cmbVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVisibility.Enabled = ((bool)(resources.GetObject("cmbVisibility.Enabled")));
            this.cmbVisibility.Font = ((System.Drawing.Font)(resources.GetObject("cmbVisibility.Font")));
            this.cmbVisibility.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbVisibility.ImeMode")));
            this.cmbVisibility.IntegralHeight = ((bool)(resources.GetObject("cmbVisibility.IntegralHeight")));
            this.cmbVisibility.ItemHeight = ((int)(resources.GetObject("cmbVisibility.ItemHeight")));
            this.cmbVisibility.Location = ((System.Drawing.Point)(resources.GetObject("cmbVisibility.Location")));
            this.cmbVisibility.MaxDropDownItems = ((int)(resources.GetObject("cmbVisibility.MaxDropDownItems")));
            this.cmbVisibility.MaxLength = ((int)(resources.GetObject("cmbVisibility.MaxLength")));
            this.cmbVisibility.Name = "cmbVisibility";
            this.cmbVisibility.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbVisibility.RightToLeft")));
            this.cmbVisibility.Size = ((System.Drawing.Size)(resources.GetObject("cmbVisibility.Size")));
            this.cmbVisibility.TabIndex = ((int)(resources.GetObject("cmbVisibility.TabIndex")));
            this.cmbVisibility.Text = resources.GetString("cmbVisibility.Text");
            this.cmbVisibility.Visible = ((bool)(resources.GetObject("cmbVisibility.Visible")));
            this.cmbVisibility.SelectedIndexChanged += new System.EventHandler(this.VisibilityChanged);
            // 
            // lblVisibility
            // 
            this.lblVisibility.AccessibleDescription = resources.GetString("lblVisibility.AccessibleDescription");
            this.lblVisibility.AccessibleName = resources.GetString("lblVisibility.AccessibleName");
            this.lblVisibility.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblVisibility.Anchor")));
            this.lblVisibility.AutoSize = ((bool)(resources.GetObject("lblVisibility.AutoSize")));
            this.lblVisibility.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblVisibility.Dock")));
            this.lblVisibility.Enabled = ((bool)(resources.GetObject("lblVisibility.Enabled")));
            this.lblVisibility.Font = ((System.Drawing.Font)(resources.GetObject("lblVisibility.Font")));
            this.lblVisibility.Image = ((System.Drawing.Image)(resources.GetObject("lblVisibility.Image")));
            this.lblVisibility.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVisibility.ImageAlign")));
            this.lblVisibility.ImageIndex = ((int)(resources.GetObject("lblVisibility.ImageIndex")));
            this.lblVisibility.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblVisibility.ImeMode")));
            this.lblVisibility.Location = ((System.Drawing.Point)(resources.GetObject("lblVisibility.Location")));
            this.lblVisibility.Name = "lblVisibility";
            this.lblVisibility.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblVisibility.RightToLeft")));
            this.lblVisibility.Size = ((System.Drawing.Size)(resources.GetObject("lblVisibility.Size")));
            this.lblVisibility.TabIndex = ((int)(resources.GetObject("lblVisibility.TabIndex")));
            this.lblVisibility.Text = resources.GetString("lblVisibility.Text");
            this.lblVisibility.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVisibility.TextAlign")));
            this.lblVisibility.Visible = ((bool)(resources.GetObject("lblVisibility.Visible")));
            // 
            // cbStatic
            // 
            this.cbStatic.AccessibleDescription = resources.GetString("cbStatic.AccessibleDescription");
            this.cbStatic.AccessibleName = resources.GetString("cbStatic.AccessibleName");
            this.cbStatic.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbStatic.Anchor")));
            this.cbStatic.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbStatic.Appearance")));
            this.cbStatic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbStatic.BackgroundImage")));
            this.cbStatic.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbStatic.CheckAlign")));
            this.cbStatic.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbStatic.Dock")));
            this.cbStatic.Enabled = ((bool)(resources.GetObject("cbStatic.Enabled")));
            this.cbStatic.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbStatic.FlatStyle")));
            this.cbStatic.Font = ((System.Drawing.Font)(resources.GetObject("cbStatic.Font")));
            this.cbStatic.Image = ((System.Drawing.Image)(resources.GetObject("cbStatic.Image")));
            this.cbStatic.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbStatic.ImageAlign")));
            this.cbStatic.ImageIndex = ((int)(resources.GetObject("cbStatic.ImageIndex")));
            this.cbStatic.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbStatic.ImeMode")));
            this.cbStatic.Location = ((System.Drawing.Point)(resources.GetObject("cbStatic.Location")));
            this.cbStatic.Name = "cbStatic";
            this.cbStatic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbStatic.RightToLeft")));
            this.cbStatic.Size = ((System.Drawing.Size)(resources.GetObject("cbStatic.Size")));
            this.cbStatic.TabIndex = ((int)(resources.GetObject("cbStatic.TabIndex")));
            this.cbStatic.Text = resources.GetString("cbStatic.Text");
            this.cbStatic.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbStatic.TextAlign")));
            this.cbStatic.Visible = ((bool)(resources.GetObject("cbStatic.Visible")));
            this.cbStatic.CheckedChanged += new System.EventHandler(this.StaticChanged);
            // 
            // cmbInit
            // 
            this.cmbInit.AccessibleDescription = resources.GetString("cmbInit.AccessibleDescription");
            this.cmbInit.AccessibleName = resources.GetString("cmbInit.AccessibleName");
            this.cmbInit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbInit.Anchor")));
            this.cmbInit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbInit.BackgroundImage")));
            this.cmbInit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbInit.Dock")));
            this.cmbInit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInit.Enabled = ((bool)(resources.GetObject("cmbInit.Enabled")));
            this.cmbInit.Font = ((System.Drawing.Font)(resources.GetObject("cmbInit.Font")));
            this.cmbInit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbInit.ImeMode")));
            this.cmbInit.IntegralHeight = ((bool)(resources.GetObject("cmbInit.IntegralHeight")));
            this.cmbInit.ItemHeight = ((int)(resources.GetObject("cmbInit.ItemHeight")));
            this.cmbInit.Location = ((System.Drawing.Point)(resources.GetObject("cmbInit.Location")));
            this.cmbInit.MaxDropDownItems = ((int)(resources.GetObject("cmbInit.MaxDropDownItems")));
            this.cmbInit.MaxLength = ((int)(resources.GetObject("cmbInit.MaxLength")));
            this.cmbInit.Name = "cmbInit";
            this.cmbInit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbInit.RightToLeft")));
            this.cmbInit.Size = ((System.Drawing.Size)(resources.GetObject("cmbInit.Size")));
            this.cmbInit.TabIndex = ((int)(resources.GetObject("cmbInit.TabIndex")));
            this.cmbInit.Text = resources.GetString("cmbInit.Text");
            this.cmbInit.Visible = ((bool)(resources.GetObject("cmbInit.Visible")));
            this.cmbInit.SelectedIndexChanged += new System.EventHandler(this.InitChanged);
            // 
            // lblInit
            // 
            this.lblInit.AccessibleDescription = resources.GetString("lblInit.AccessibleDescription");
            this.lblInit.AccessibleName = resources.GetString("lblInit.AccessibleName");
            this.lblInit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInit.Anchor")));
            this.lblInit.AutoSize = ((bool)(resources.GetObject("lblInit.AutoSize")));
            this.lblInit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInit.Dock")));
            this.lblInit.Enabled = ((bool)(resources.GetObject("lblInit.Enabled")));
            this.lblInit.Font = ((System.Drawing.Font)(resources.GetObject("lblInit.Font")));
            this.lblInit.Image = ((System.Drawing.Image)(resources.GetObject("lblInit.Image")));
            this.lblInit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInit.ImageAlign")));
            this.lblInit.ImageIndex = ((int)(resources.GetObject("lblInit.ImageIndex")));
            this.lblInit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInit.ImeMode")));
            this.lblInit.Location = ((System.Drawing.Point)(resources.GetObject("lblInit.Location")));
            this.lblInit.Name = "lblInit";
            this.lblInit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInit.RightToLeft")));
            this.lblInit.Size = ((System.Drawing.Size)(resources.GetObject("lblInit.Size")));
            this.lblInit.TabIndex = ((int)(resources.GetObject("lblInit.TabIndex")));
            this.lblInit.Text = resources.GetString("lblInit.Text");
            this.lblInit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInit.TextAlign")));
            this.lblInit.Visible = ((bool)(resources.GetObject("lblInit.Visible")));
            // 
            // IntroduceAttributeDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.cmbInit);
            this.Controls.Add(this.lblInit);
            this.Controls.Add(this.cbStatic);
            this.Controls.Add(this.cmbVisibility);
            this.Controls.Add(this.lblVisibility);
            this.Controls.Add(this.cbReplace);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "IntroduceAttributeDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.cbPreview, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnHelp, 0);
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.cbReplace, 0);
            this.Controls.SetChildIndex(this.lblVisibility, 0);
            this.Controls.SetChildIndex(this.cmbVisibility, 0);
            this.Controls.SetChildIndex(this.cbStatic, 0);
            this.Controls.SetChildIndex(this.lblInit, 0);
            this.Controls.SetChildIndex(this.cmbInit, 0);
            this.ResumeLayout(false);
            global::ldr.ResourceLoader.load_resources(this);
        }
#endregion
		/// <summary>
		/// When name of field or method was changed
		/// </summary>
		private void NameChanged(object sender, System.EventArgs e)
		{
			// The name is stored on each text change, not only when OK is pressed.
			Parameters.Name = txtName.Text;
			CheckState();
		}

		/// <summary>
		/// When visibility of field or method was changed
		/// </summary>
		private void VisibilityChanged(object sender, System.EventArgs e)
		{
			// SelectedItem comes from the Visibility array added in fillControls, so the cast
			// matches the item type.
			Parameters.Visibility = (Visibility)cmbVisibility.SelectedItem;
			CheckState();
		}
		
		/// <summary>
		/// When place of field initialization was changed
		/// </summary>
		private void InitChanged(object sender, System.EventArgs e)
		{
			// The items are the Initialization values added in fillControls, so the cast matches
			// the item type.
			Parameters.setInitialization ((IntroduceAttributeParameters.Initialization)cmbInit.SelectedItem);
			CheckState();
		}
		
		/// <summary>
		/// When replaceing flag was changed
		/// </summary>
		private void ReplaceChanged(object sender, System.EventArgs e)
		{
			Parameters.Replace = cbReplace.Checked;
			CheckState();
		}
		
		/// <summary>
		/// When static flag was changed
		/// </summary>
		private void StaticChanged(object sender, System.EventArgs e)
		{
			// Unlike Replace, the static flag is written through a setter method.
			Parameters.setStatic (cbStatic.Checked);
			CheckState();
		}
		
		/// <summary>
		/// Help topic that can be used for getting help
		/// </summary>
		protected override string HelpTopicKey
		{
			get
			{
				return "Help.Topic.IntroduceFieldDialog"; //NOI18N
			}
		}
	}
}
#pragma warning restore 1591
