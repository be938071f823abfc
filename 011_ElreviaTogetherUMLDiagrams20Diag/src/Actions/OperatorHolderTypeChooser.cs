/*
 * Shows a dialog where the user picks one of twelve operator types from a drop-down list and
 * confirms with OK or Cancel. The constructor builds the controls from the form's resources, then
 * fills the list with localized display names fetched from the caller's resource provider. Callers
 * preselect an entry with setValue, passing a resource key such as "Operator.Type.Loop", and read
 * the choice back with getValue, which returns a short lowercase name such as "loop". Both
 * conversions work by list position, so the order of the display names and the two switch tables
 * must stay aligned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions {
	
	public class OperatorHolderTypeChooser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label chooserLabel;
		private System.Windows.Forms.ComboBox chooserBox;
		private System.Windows.Forms.Button cancelBt;
		private System.Windows.Forms.Button okBt;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Resource provider captured once at construction; fillChooserValues fetches its own
		/// provider instead of reading this field, because it runs before this field is assigned.
		/// </summary>
		private IResProvider myResProvider;
		
		public OperatorHolderTypeChooser () {
			// Must run first: fillChooserValues adds items to chooserBox, which is only created
			// inside InitializeComponent, so swapping these two calls would throw a
			// NullReferenceException.
			InitializeComponent();
			fillChooserValues();
			myResProvider = ResourcesAccess.ResManager.CallerResourceProvider();
		}
		
		/// <summary>
		/// Releases the designer's component container only on explicit disposal;
		/// InitializeComponent never creates it, so components stays null and the guard skips it,
		/// while the base Form still disposes the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

	
		//Required method for Designer support - do not modify
		//the contents of this method with the code editor.
		
		private void InitializeComponent () {
			// Every localized layout and text value is looked up in the resource file tied to this
			// form type, so positions, sizes, captions and fonts come from there rather than from
			// code; a missing key yields null, and the unboxing casts to bool or int would then
			// throw.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager ( typeof ( OperatorHolderTypeChooser ) );
			this.chooserLabel = new System.Windows.Forms.Label();
			this.chooserBox = new System.Windows.Forms.ComboBox();
			this.cancelBt = new System.Windows.Forms.Button();
			this.okBt = new System.Windows.Forms.Button();
			// Layout is suspended while all four controls are configured and resumed once at the
			// end, avoiding a relayout after each property assignment.
			this.SuspendLayout();
			// 
			// chooserLabel
			// 
			this.chooserLabel.AccessibleDescription = resources.GetString("chooserLabel.AccessibleDescription");
			this.chooserLabel.AccessibleName = resources.GetString("chooserLabel.AccessibleName");
			this.chooserLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chooserLabel.Anchor")));
			this.chooserLabel.AutoSize = ((bool)(resources.GetObject("chooserLabel.AutoSize")));
			this.chooserLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chooserLabel.Dock")));
			this.chooserLabel.Enabled = ((bool)(resources.GetObject("chooserLabel.Enabled")));
			this.chooserLabel.Font = ((System.Drawing.Font)(resources.GetObject("chooserLabel.Font")));
			this.chooserLabel.Image = ((System.Drawing.Image)(resources.GetObject("chooserLabel.Image")));
			this.chooserLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chooserLabel.ImageAlign")));
			this.chooserLabel.ImageIndex = ((int)(resources.GetObject("chooserLabel.ImageIndex")));
			this.chooserLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chooserLabel.ImeMode")));
			this.chooserLabel.Location = ((System.Drawing.Point)(resources.GetObject("chooserLabel.Location")));
			this.chooserLabel.Name = "chooserLabel";
			this.chooserLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chooserLabel.RightToLeft")));
			this.chooserLabel.Size = ((System.Drawing.Size)(resources.GetObject("chooserLabel.Size")));
			this.chooserLabel.TabIndex = ((int)(resources.GetObject("chooserLabel.TabIndex")));
			this.chooserLabel.Text = resources.GetString("chooserLabel.Text");
			this.chooserLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chooserLabel.TextAlign")));
			this.chooserLabel.Visible = ((bool)(resources.GetObject("chooserLabel.Visible")));
			// 
			// chooserBox
			// 
			this.chooserBox.AccessibleDescription = resources.GetString("chooserBox.AccessibleDescription");
			this.chooserBox.AccessibleName = resources.GetString("chooserBox.AccessibleName");
			this.chooserBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chooserBox.Anchor")));
			this.chooserBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chooserBox.BackgroundImage")));
			this.chooserBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chooserBox.Dock")));
			// Fixed in code rather than read from resources: DropDownList lets the user choose
			// only from the list and not type free text, so SelectedIndex is the only value the
			// dialog needs to read.
			this.chooserBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chooserBox.Enabled = ((bool)(resources.GetObject("chooserBox.Enabled")));
			this.chooserBox.Font = ((System.Drawing.Font)(resources.GetObject("chooserBox.Font")));
			this.chooserBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chooserBox.ImeMode")));
			this.chooserBox.IntegralHeight = ((bool)(resources.GetObject("chooserBox.IntegralHeight")));
			this.chooserBox.ItemHeight = ((int)(resources.GetObject("chooserBox.ItemHeight")));
			this.chooserBox.Location = ((System.Drawing.Point)(resources.GetObject("chooserBox.Location")));
			this.chooserBox.MaxDropDownItems = ((int)(resources.GetObject("chooserBox.MaxDropDownItems")));
			this.chooserBox.MaxLength = ((int)(resources.GetObject("chooserBox.MaxLength")));
			this.chooserBox.Name = "chooserBox";
			this.chooserBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chooserBox.RightToLeft")));
			this.chooserBox.Size = ((System.Drawing.Size)(resources.GetObject("chooserBox.Size")));
			this.chooserBox.TabIndex = ((int)(resources.GetObject("chooserBox.TabIndex")));
			this.chooserBox.Text = resources.GetString("chooserBox.Text");
			this.chooserBox.Visible = ((bool)(resources.GetObject("chooserBox.Visible")));
			// 
			// cancelBt
			// 
			this.cancelBt.AccessibleDescription = resources.GetString("cancelBt.AccessibleDescription");
			this.cancelBt.AccessibleName = resources.GetString("cancelBt.AccessibleName");
			this.cancelBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cancelBt.Anchor")));
			this.cancelBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelBt.BackgroundImage")));
			// The Cancel result is set both here and in cancelBt_Click; together with CancelButton
			// below, pressing Esc closes the dialog as cancelled.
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
			this.cancelBt.Click += new System.EventHandler(this.cancelBt_Click);
			// 
			// okBt
			// 
			this.okBt.AccessibleDescription = resources.GetString("okBt.AccessibleDescription");
			this.okBt.AccessibleName = resources.GetString("okBt.AccessibleName");
			this.okBt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okBt.Anchor")));
			this.okBt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okBt.BackgroundImage")));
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
			this.okBt.Click += new System.EventHandler(this.okBt_Click);
			// 
			// OperatorHolderTypeChooser
			// 
			this.AcceptButton = this.okBt;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.cancelBt;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.okBt);
			this.Controls.Add(this.cancelBt);
			this.Controls.Add(this.chooserBox);
			this.Controls.Add(this.chooserLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			// A FixedDialog border, with no maximize or minimize boxes and no taskbar entry, keeps
			// the window a fixed-size dialog.
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "OperatorHolderTypeChooser";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
			ldr.b.load_resources(this);
			
		}

		
		/// <summary>
		/// Builds the display list from localized strings; each entry's position is its index,
		/// which must match the numbers used in convertStrValueToIdx and convertIdxValueToStr. For
		/// example, the seventh entry (index 6) is the Loop text, which maps from
		/// "Operator.Type.Loop" and back to "loop".
		/// </summary>
		private void fillChooserValues () {
			IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
			
			System.String[] Strs = new System.String[] {resProvider.GetString("Operator.Type.Seq"), resProvider.GetString("Operator.Type.Alt"), resProvider.GetString("Operator.Type.Opt"), resProvider.GetString("Operator.Type.Break"), resProvider.GetString("Operator.Type.Par"), resProvider.GetString("Operator.Type.Strict"), resProvider.GetString("Operator.Type.Loop"), resProvider.GetString("Operator.Type.Neg"), resProvider.GetString("Operator.Type.Assert"), resProvider.GetString("Operator.Type.Ignore"), resProvider.GetString("Operator.Type.Consider"), resProvider.GetString("Operator.Type.Critical")};
			
			this.chooserBox.Items.AddRange(Strs);
		}
		/// <summary>
		/// Preselects the entry matching a resource key. Matching is exact and case-sensitive on
		/// the full key; an unknown string, and also null (a string switch sends null to default),
		/// falls to index 0, the Seq entry.
		/// </summary>
		public void setValue(String val) {
			int idx = convertStrValueToIdx(val);
			// Setting SelectedIndex also updates the shown text; even the fallback index 0 needs a
			// non-empty list, which holds once fillChooserValues has added its twelve items.
			this.chooserBox.SelectedIndex = idx;
		}
		
		public String getValue (  ) 
		{
			// SelectedIndex is -1 when nothing has been chosen, for example if setValue was never
			// called and the user pressed OK at once; convertIdxValueToStr then returns its
			// default "seq".
			int idx = this.chooserBox.SelectedIndex;
			return convertIdxValueToStr(idx);
		}
		
		/// <summary>
		/// Maps resource keys to list positions 0 to 11 in the same order as fillChooserValues; for
		/// example "Operator.Type.Neg" gives 7, and anything unmatched gives 0.
		/// </summary>
		private int convertStrValueToIdx ( String val ){
			switch ( val ) {
				case "Operator.Type.Seq":
					return 0;
				case "Operator.Type.Alt":
					return 1;
				case "Operator.Type.Opt":
					return 2;
				case "Operator.Type.Break":
					return 3;
				case "Operator.Type.Par":
					return 4;
				case "Operator.Type.Strict":
					return 5;
				case "Operator.Type.Loop":
					return 6;
				case "Operator.Type.Neg":
					return 7;
				case "Operator.Type.Assert":
					return 8;
				case "Operator.Type.Ignore":
					return 9;
				case "Operator.Type.Consider":
					return 10;
				case "Operator.Type.Critical":
					return 11;
				default:
					return 0;
			}
		}
		
		/// <summary>
		/// Goes the other way but yields lowercase names rather than resource keys: index 4 gives
		/// "par". Any index outside 0 to 11, including -1 for no selection, returns "seq".
		/// </summary>
		private String convertIdxValueToStr ( int idx ){
			switch ( idx ) {
				case 0:
					return "seq";
				case 1:
					return "alt";
				case 2:
					return "opt";
				case 3:
					return "break";
				case 4:
					return "par";
				case 5:
					return "strict";
				case 6:
					return "loop";
				case 7:
					return "neg";
				case 8:
					return "assert";
				case 9:
					return "ignore";
				case 10:
					return "consider";
				case 11:
					return "critical";
				default:
					return "seq";
			}
		}
		
		/// <summary>
		/// Sets OK explicitly because okBt carries no DialogResult, so whoever shows the dialog can
		/// tell a confirmed choice from a cancel by DialogResult before reading getValue.
		/// </summary>
		private void okBt_Click(object sender, System.EventArgs e) {
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Assigns the same Cancel result the button already carries, then closes the form.
		/// </summary>
		private void cancelBt_Click(object sender, System.EventArgs e) {
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
	}
}
