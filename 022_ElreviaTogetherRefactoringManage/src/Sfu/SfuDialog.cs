/*
 * Options dialog that collects the settings for a search over selected code elements and writes
 * each choice into an SfuParameters object. After construction the caller must run setParameters,
 * which fills the element preview and the scope list, then pairs every option check box with
 * getter, setter and enabled delegates on the parameters and their helper. Each check box change
 * reruns checkState, which updates the options and the Find button. saveOldParameters copies the
 * current choices into static fields shared by every instance, and the next dialog restores them
 * as the final step of setParameters.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.sfu;
using Elrevia.SCI;
using Elrevia.Studio.ToolsAPI;
using System.Diagnostics.CodeAnalysis;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
	public class SfuDialog : Form
	{
		private SfuParameters parameters;
		/// <summary>
		/// Filled by setParameters with one Option per check box, and cleared when the form closes;
		/// it stays null until setParameters runs.
		/// </summary>
		private IList options;
		private System.Windows.Forms.TextBox tbElements;
		private System.Windows.Forms.GroupBox grpOptions;
		private System.Windows.Forms.ComboBox cbScope;
		private System.Windows.Forms.Label lblScope;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox cbUsages;
		private System.Windows.Forms.CheckBox cbMembers;
		private System.Windows.Forms.CheckBox cbImplementations;
		private System.Windows.Forms.CheckBox cbSkipSelf;
		private System.Windows.Forms.CheckBox cbImports;
		private System.Windows.Forms.CheckBox cbOverriding;
		private System.Windows.Forms.CheckBox cbDerived;
		private System.Windows.Forms.CheckBox cbFullDepth;
		private System.Windows.Forms.Button btnHelp;
		private System.ComponentModel.Container components;

		public SfuDialog()
		{

			this.InitializeComponent();
			// Widens the scope label to fit its text, then moves the combo right and narrows it by
			// the same amount so its right edge stays put; e.g. preferred 80 and width 60 give a
			// difference of 20, so the label becomes 80 and the combo moves 20 right and loses 20
			// width.
			int widthDifference = lblScope.PreferredWidth - lblScope.Width;
			if (widthDifference > 0) {
				lblScope.Width += widthDifference;
				cbScope.Location = new Point(cbScope.Location.X + widthDifference, cbScope.Location.Y);
				cbScope.Width -= widthDifference;
			}
			//set max char-limit to fill up the whole text-box-size with the initial text of the text box - calculated by Font.SizeInPoints:
			tbElements.MaxLength = (int) (tbElements.Width / tbElements.Font.SizeInPoints);
		}

		/// <summary>
		/// Must run before the dialog is shown and before saveOldParameters. Its order matters:
		/// defaults are set first, and the saved choices from an earlier dialog are applied last so
		/// they win.
		/// </summary>
		internal void setParameters(SfuParameters parameters)
		{

			this.parameters = parameters;
			// createElementsText also relabels cbDerived based on the first element's kind.
			tbElements.Text = createElementsText();
			SfuParametersHelper helper = SfuEngine.getInstance().getParametersHelper(parameters);

			ScopeItem[] items;
			// A namespace anywhere in the selection drops the current-file scope, leaving only
			// project and solution.
			bool hasNamespace = false;
			foreach (SciElement e in parameters.Elements) {
				if (e.Kind == SciElementKind.NAMESPACE) {
					hasNamespace = true;
					break;
				}
			}

			if (hasNamespace) {
				items = new ScopeItem[] {
					new ScopeItem(SfuParameters.Scope.PROJECT),
					new ScopeItem(SfuParameters.Scope.SOLUTION)
				};
			} else {
				items = new ScopeItem[] {
					new ScopeItem(SfuParameters.Scope.CURRENT_FILE),
					new ScopeItem(SfuParameters.Scope.PROJECT),
					new ScopeItem(SfuParameters.Scope.SOLUTION)
				};
			}

			// The entry matching the parameters' current scope is selected; if none matches,
			// nothing is selected. Setting SelectedItem fires cbScope_SelectedIndexChanged, which
			// writes the same value back.
			foreach (ScopeItem item in items) {
				this.cbScope.Items.Add(item);
				if (item.Value.Equals(parameters.getScope())) {
					this.cbScope.SelectedItem = item;
				}
			}
			this.cbScope.Enabled = parameters.ScopeEnabled;

			this.options = new ArrayList();
			this.options.Add(new Option (this.cbUsages, new Option.GetDelegate (parameters.getOptionUsages), new Option.SetDelegate (parameters.setOptionUsages), new Option.EnabledDelegate (helper.IsUsagesEnabled)));
			this.options.Add(new Option (this.cbMembers, new Option.GetDelegate (parameters.getOptionMembers), new Option.SetDelegate (parameters.setOptionMembers), new Option.EnabledDelegate (helper.IsMembersEnabled)));
			this.options.Add(new Option (this.cbDerived, new Option.GetDelegate (parameters.getOptionDerived), new Option.SetDelegate (parameters.setOptionDerived), new Option.EnabledDelegate (helper.IsDerivedEnabled)));
			this.options.Add(new Option (this.cbImplementations, new Option.GetDelegate (parameters.getOptionImplementing), new Option.SetDelegate (parameters.setOptionImplementing), new Option.EnabledDelegate (helper.IsImplementingEnabled)));
			this.options.Add(new Option (this.cbOverriding, new Option.GetDelegate(parameters.getOptionOverriding), new Option.SetDelegate (parameters.setOptionOverriding), new Option.EnabledDelegate (helper.IsOverridingEnabled)));
			this.options.Add(new Option(this.cbImports, new Option.GetDelegate(parameters.getOptionImports), new Option.SetDelegate(parameters.setOptionImports), new Option.EnabledDelegate(helper.IsImportsEnabled)));
			this.options.Add(new Option(this.cbSkipSelf, new Option.GetDelegate(parameters.getOptionSkipSelf), new Option.SetDelegate(parameters.setOptionSkipSelf), new Option.EnabledDelegate(helper.IsSkipSelfEnabled)));
            this.options.Add(new Option(this.cbFullDepth, new Option.GetDelegate(parameters.getOptionFullInheritance), new Option.SetDelegate(parameters.setOptionFullInheritance), new Option.EnabledDelegate(helper.IsFullInheritanceEnabled)));
			
			this.checkState();

			// Handlers are attached only after the first checkState, so the default checking below
			// reruns checkState on each change.
			foreach (Option o in this.options) {
				o.CheckBox.CheckedChanged += new EventHandler(this.cbSome_Option_CheckedChanged);
			}


			// Defaults: every enabled box is checked except skip-self, which keeps its designer
			// state.
			foreach (Option o in this.options) {
				CheckBox cb = o.CheckBox;
				if (cb.Enabled && cb != this.cbSkipSelf) {
					cb.Checked = true;
				}
			}
			
			restoreOldParameters(helper, items);
		}


		/// <summary>
		/// Does nothing until saveOldParameters has run at least once. Each saved flag is applied
		/// only when the helper reports that option enabled, and it is written both to the
		/// parameters and to its check box.
		/// </summary>
		private void restoreOldParameters(SfuParametersHelper parametersHelper, ScopeItem[] items)
		{
			if (!oldOptionsAreSaved) {
				return;
			}

			if (parametersHelper.IsDerivedEnabled()) {
				this.parameters.setOptionDerived(SfuDialog.oldOptionDerived);
				this.cbDerived.Checked = SfuDialog.oldOptionDerived;
			}
			
			if (parametersHelper.IsImplementingEnabled()) {
				this.parameters.setOptionImplementing(SfuDialog.oldOptionImplementing);
				this.cbImplementations.Checked = SfuDialog.oldOptionImplementing;
			}
			
			if (parametersHelper.IsImportsEnabled()) {
				this.parameters.setOptionImports(SfuDialog.oldOptionImports);
				this.cbImports.Checked = SfuDialog.oldOptionImports;
			}
			
			if (parametersHelper.IsMembersEnabled()) {
				this.parameters.setOptionMembers(SfuDialog.oldOptionMembers);
				this.cbMembers.Checked = SfuDialog.oldOptionMembers;
			}
			
			if (parametersHelper.IsOverridingEnabled()) {
				this.parameters.setOptionOverriding(SfuDialog.oldOptionOverriding);
				this.cbOverriding.Checked = SfuDialog.oldOptionOverriding;
			}
			
			if (parametersHelper.IsSkipSelfEnabled()) {
				this.parameters.setOptionSkipSelf(SfuDialog.oldOptionSkipSelf);
				this.cbSkipSelf.Checked = SfuDialog.oldOptionSkipSelf;
			}
			
			if (parametersHelper.IsUsagesEnabled()) {
				this.parameters.setOptionUsages(SfuDialog.oldOptionUsages);
				this.cbUsages.Checked = SfuDialog.oldOptionUsages;
			}
			
			// The saved scope is null when it was saved while scope was disabled. It is applied
			// only if it is among the offered items, so a saved current-file scope is skipped when
			// a namespace removed that entry.
			if (this.parameters.ScopeEnabled
				&& SfuDialog.oldOptionScope != null)
			{	
				foreach (ScopeItem item in items) {
					if (item.Value.Equals(SfuDialog.oldOptionScope)) {
						this.parameters.setScope(SfuDialog.oldOptionScope);
						this.cbScope.SelectedItem = item;
					}
				}
			}
			if (parametersHelper.IsFullInheritanceEnabled()) {
				this.parameters.setOptionFullInheritance(SfuDialog.oldOptionFullInheritance);
				this.cbFullDepth.Checked = SfuDialog.oldOptionFullInheritance;
			}

		}


		/// <summary>
		/// Reads from the parameters object, so setParameters must have been called first. The
		/// values land in static fields and outlive this instance.
		/// </summary>
		public void saveOldParameters()
		{
			SfuDialog.oldOptionDerived = parameters.getOptionDerived();
			SfuDialog.oldOptionImplementing = parameters.getOptionImplementing();
			SfuDialog.oldOptionImports = parameters.getOptionImports();
			SfuDialog.oldOptionMembers = parameters.getOptionMembers();
			SfuDialog.oldOptionOverriding = parameters.getOptionOverriding();
			SfuDialog.oldOptionSkipSelf = parameters.getOptionSkipSelf();
			SfuDialog.oldOptionUsages = parameters.getOptionUsages();
			SfuDialog.oldOptionFullInheritance = parameters.getOptionFullInheritance();
			//Will cause errors, when Scope is disabled
			SfuDialog.oldOptionScope = parameters.ScopeEnabled ? parameters.getScope() : null;
			
			SfuDialog.oldOptionsAreSaved = true;
        }
		
		
		
		protected override void OnClosed(EventArgs e)
		{
			// Clearing the list drops the Option entries that hold the check boxes and the
			// parameter delegates.
			base.OnClosed(e);
			if (this.options != null) {
				this.options.Clear();
			}
		}

		//create preview text for interesting classes or interfaces:
		
		private string createElementsText()
		{
			// The text starts with a localized label. The first element adds its full text from
			// buildTextForElement, and the rest add only their names, e.g. elements A, B, C give
			// the label, then text for A, then ", B, C". Only the first element's kind can relabel
			// cbDerived, for interfaces or namespaces; other kinds keep the designer text.
			StringBuilder result = new StringBuilder(I18n.getInstance().loadString("sfu.label.elements"));
			bool appendWithComma = false;
			foreach (SciElement sciElement in parameters.Elements) {
				if (!appendWithComma) {
					switch (sciElement.Kind) {
						case SciElementKind.INTERFACE:
							cbDerived.Text = I18n.getInstance().loadString("cbDerived.Text.ForInterfaces");
							break;
						case SciElementKind.NAMESPACE:
							cbDerived.Text = I18n.getInstance().loadString("cbDerived.Text.ForNamespaces");
							break;
					}
					result.Append(Util.SfuUtil.buildTextForElement(sciElement));
					appendWithComma = true;
				} else {
					result.Append(", ").Append(sciElement.Name);
				}
			}
			return result.ToString();
		}




		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing){
			// components is disposed only on an explicit Dispose, not during finalization.
			if (disposing && this.components != null) {
				this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager applicationResources = new System.ComponentModel.ComponentResourceManager(typeof(SfuDialog));
			this.tbElements = new System.Windows.Forms.TextBox();
			this.grpOptions = new System.Windows.Forms.GroupBox();
			this.cbFullDepth = new System.Windows.Forms.CheckBox();
			this.cbSkipSelf = new System.Windows.Forms.CheckBox();
			this.cbImports = new System.Windows.Forms.CheckBox();
			this.cbOverriding = new System.Windows.Forms.CheckBox();
			this.cbImplementations = new System.Windows.Forms.CheckBox();
			this.cbDerived = new System.Windows.Forms.CheckBox();
			this.cbMembers = new System.Windows.Forms.CheckBox();
			this.cbUsages = new System.Windows.Forms.CheckBox();
			this.cbScope = new System.Windows.Forms.ComboBox();
			this.lblScope = new System.Windows.Forms.Label();
			this.btnFind = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.grpOptions.SuspendLayout();
			this.SuspendLayout();
			applicationResources.ApplyResources(this.tbElements, "tbElements");
			this.tbElements.BackColor = System.Drawing.SystemColors.Control;
			this.tbElements.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbElements.Name = "tbElements";
			this.tbElements.ReadOnly = true;
			this.tbElements.TabStop = false;
			// 
			// grpOptions
			// 
			applicationResources.ApplyResources(this.grpOptions, "grpOptions");
			this.grpOptions.Controls.Add(this.cbFullDepth);
			this.grpOptions.Controls.Add(this.cbSkipSelf);
			this.grpOptions.Controls.Add(this.cbImports);
			this.grpOptions.Controls.Add(this.cbOverriding);
			this.grpOptions.Controls.Add(this.cbImplementations);
			this.grpOptions.Controls.Add(this.cbDerived);
			this.grpOptions.Controls.Add(this.cbMembers);
			this.grpOptions.Controls.Add(this.cbUsages);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.TabStop = false;
			// 
			// cbFullDepth
			// 
			applicationResources.ApplyResources(this.cbFullDepth, "cbFullDepth");
			this.cbFullDepth.Name = "cbFullDepth";
			// 
			// cbSkipSelf
			// 
			applicationResources.ApplyResources(this.cbSkipSelf, "cbSkipSelf");
			this.cbSkipSelf.Name = "cbSkipSelf";
			this.cbSkipSelf.CheckedChanged += new System.EventHandler(this.cbSkipSelf_CheckedChanged);
			// 
			// cbImports
			// 
			applicationResources.ApplyResources(this.cbImports, "cbImports");
			this.cbImports.Name = "cbImports";
			this.cbImports.CheckedChanged += new System.EventHandler(this.cbImports_CheckedChanged);
			// 
			// cbOverriding
			// 
			applicationResources.ApplyResources(this.cbOverriding, "cbOverriding");
			this.cbOverriding.Name = "cbOverriding";
			this.cbOverriding.CheckedChanged += new System.EventHandler(this.cbOverriding_CheckedChanged);
			// 
			// cbImplementations
			// 
			applicationResources.ApplyResources(this.cbImplementations, "cbImplementations");
			this.cbImplementations.Name = "cbImplementations";
			this.cbImplementations.CheckedChanged += new System.EventHandler(this.cbImplementations_CheckedChanged);
			// 
			// cbDerived
			// 
			applicationResources.ApplyResources(this.cbDerived, "cbDerived");
			this.cbDerived.Name = "cbDerived";
			this.cbDerived.CheckedChanged += new System.EventHandler(this.cbDerived_CheckedChanged);
			// 
			// cbMembers
			// 
			applicationResources.ApplyResources(this.cbMembers, "cbMembers");
			this.cbMembers.Name = "cbMembers";
			this.cbMembers.CheckedChanged += new System.EventHandler(this.cbMembers_CheckedChanged);
			// 
			// cbUsages
			// 
			applicationResources.ApplyResources(this.cbUsages, "cbUsages");
			this.cbUsages.Name = "cbUsages";
			// 
			// cbScope
			// 
			applicationResources.ApplyResources(this.cbScope, "cbScope");
			this.cbScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScope.Name = "cbScope";
			this.cbScope.SelectedIndexChanged += new System.EventHandler(this.cbScope_SelectedIndexChanged);
			// 
			// lblScope
			// 
			applicationResources.ApplyResources(this.lblScope, "lblScope");
			this.lblScope.Name = "lblScope";
			this.lblScope.Click += new System.EventHandler(this.lblScope_Click);
			// 
			// btnFind
			// 
			applicationResources.ApplyResources(this.btnFind, "btnFind");
			this.btnFind.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnFind.Name = "btnFind";
			// 
			// btnCancel
			// 
			applicationResources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnHelp
			// 
			applicationResources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// SfuDialog
			// 
			this.AcceptButton = this.btnFind;
			applicationResources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnFind);
			this.Controls.Add(this.cbScope);
			this.Controls.Add(this.grpOptions);
			this.Controls.Add(this.tbElements);
			this.Controls.Add(this.lblScope);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "SfuDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SfuDialog_Load);
			this.grpOptions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void cbScope_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The cast gives null when nothing is selected, and then the parameters keep their
			// scope.
			ScopeItem item = cbScope.SelectedItem as ScopeItem;
			if (item != null) {
				parameters.setScope(item.Value);
			}
		}

		void cbSome_Option_CheckedChanged(object sender, EventArgs e)
		{
			this.checkState();
		}

		/// <summary>
		/// Runs CheckEnabled on every option, then enables Find only if at least one option box is
		/// checked; e.g. with every box cleared, Find is disabled.
		/// </summary>
		private void checkState()
		{
			bool aux = false;
			foreach (Option o in this.options) {

				o.CheckEnabled();

				aux |= o.CheckBox.Checked;
			}

			this.btnFind.Enabled = aux;
		}

		private void ShowHelp()
		{
			// If the IDE offers no help service, no help is shown.
			IOTAHelpServices service = (IOTAHelpServices) ElreviaIDE.GetService(typeof(IOTAHelpServices));

			if (service != null) {
				service.ShowContextHelp(15005);
			}
		}


		/// <summary>
		/// The F1 help request and the Help button both lead to ShowHelp.
		/// </summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			base.OnHelpRequested(hevent);
			this.ShowHelp();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			this.ShowHelp();
		}

		/// <summary>
		/// The designer wires this handler, and its body is empty.
		/// </summary>
		private void lblScope_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Option check box changes are handled by cbSome_Option_CheckedChanged, which
		/// setParameters attaches; the designer handler here and the four below have empty bodies.
		/// </summary>
		private void cbSkipSelf_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbImports_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbOverriding_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbImplementations_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbDerived_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbMembers_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The designer wires this Load handler, and its body is empty.
		/// </summary>
		private void SfuDialog_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wraps one scope value for the combo box; the combo shows the result of ToString.
		/// </summary>
		private class ScopeItem
		{
			private SfuParameters.Scope value;

			public ScopeItem(SfuParameters.Scope value)
			{
				this.value = value;
			}

			public override string ToString()
			{
				if (this.value == SfuParameters.Scope.CURRENT_FILE) {
					return I18n.getInstance().loadString("sfu.scope.file");
				}
				if (this.value == SfuParameters.Scope.PROJECT) {
					return I18n.getInstance().loadString("sfu.scope.project");
				}
				if (this.value == SfuParameters.Scope.SOLUTION) {
					return I18n.getInstance().loadString("sfu.scope.solution");
				}
				// Any scope other than the three known ones is shown with this placeholder text.
				return "???";
			}

			public SfuParameters.Scope Value
			{
				get
				{
					return this.value;
				}
			}
		}

		#region -- preserving the last parameters for next calls --

		/// <summary>
		/// These statics are shared by every SfuDialog instance. The flag keeps
		/// restoreOldParameters from applying default values before anything has been saved.
		/// </summary>
		private static bool oldOptionsAreSaved = false;
		private static bool oldOptionDerived;
		private static bool oldOptionImplementing;
		private static bool oldOptionImports;
		private static bool oldOptionMembers;
		private static bool oldOptionOverriding;
		private static bool oldOptionSkipSelf;
		private static bool oldOptionUsages;
		private static bool oldOptionFullInheritance;
		private static SfuParameters.Scope oldOptionScope;
		#endregion
	}
}
