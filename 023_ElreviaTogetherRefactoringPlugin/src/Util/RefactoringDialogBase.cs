/*
 * Base form for refactoring dialogs, holding the worker that checks parameters and reports
 * problems. display builds the dialog once, shows it modally and returns whether it closed with
 * OK. CheckState enables OK from the worker's parameter check and can be handed to the auto-bound
 * controls as their notifier. OK closes the dialog only when the worker reports no problems or the
 * user accepts them.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using com.elrevia.refactoring.api;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

using ElreviaFactoryFactory = ldr.ResourceLoader;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	internal abstract partial class RefactoringDialogBase : Form, RefactoringDialog
	{
		#region resources
		private System.Resources.ResourceManager resources;
		#endregion

		bool initialized = false;

		RefactoringWorker worker;

		/// <summary>
		/// initialize and the first CheckState run only on the first call, so reopening keeps the
		/// existing controls. Worker must be set before this call.
		/// </summary>
		public virtual bool display() {
			if(!initialized) {
				initialized = true;
				initialize();
				CheckState();
			}
			CenterToParent();
			ShowDialog();
			return DialogResult == DialogResult.OK;
		}

		public RefactoringWorker Worker {
			get {
				return worker;
			}
			set {
				worker = value;
			}
		}

		protected ChangesNotifier CheckStateChangesNotifier {
			get {
				return new ChangesNotifier(CheckState);
			}
		}
		protected void CheckState() {
			btnOk.Enabled = Worker.checkParameters();
		} 

		protected virtual void adjustClientSize() {
		}

		protected int Gap {
			get {
				return 13;
			}
		}

		protected virtual void addComponents(Panel root) {
		}

		#region buttons
		private Button btnOk;
		private Button btnCancel;
		private Button btnHelp;
		#endregion

		#region designer
		private void InitializeComponent()
		{
			AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			ClientSize = new System.Drawing.Size(292, 88);
			Icon = ((System.Drawing.Icon)(this.Resources.GetObject("$this.Icon")));
			Name = "RefactoringDialogBase";
			ElreviaFactoryFactory.load_resources(this);
		}
		int currTabIndex = 100;

		/// <summary>
		/// The first call returns 100 and the next returns 101, so controls added in order get
		/// ascending tab indices.
		/// </summary>
		protected int getNextTabIndex() {
			return currTabIndex++;
		}	

		#endregion

		protected virtual string getOkButtonText() { 
			return Resources.GetString("btnOk.Text");
		}

		protected virtual int getButtonWidth() {
			return 80;
		}

		private System.Windows.Forms.CheckBox cbPreview;

		protected void hideCbPreview() {
			getCbPreview().Visible = false;
		}

		protected CheckBox getCbPreview() {
			return cbPreview;
		}

		protected Button getOkButton() {
			return btnOk;
		}

		protected Button getCancelButton() {
			return btnCancel;
		}

		/// <summary>
		/// Resources are looked up by the RefactoringDialogBase type, so subclasses read the base
		/// dialog's resources.
		/// </summary>
		private ResourceManager Resources {
			get {
				if(resources == null) {
					resources = new ResourceManager(typeof(RefactoringDialogBase));
				}
				return resources;
			}
		}

		
		private void ok_Click(object sender, System.EventArgs e) {
			try {

				ProblemList problems = Worker.Problems;
				// When problems exist, the dialog closes only if ProblemDialog.ShowProblems
				// returns true; otherwise it stays open.
				if(problems.Empty || ProblemDialog.ShowProblems(problems, this)) {
					DialogResult = DialogResult.OK;
					Close();
				}
				
			} catch(Exception ex) {
				// The failure is logged and the dialog stays open.
				Logger.getLogger().severe(new Exception("ok_Click", ex));
			}
		}

		private void ShowHelp()
		{
			IIdeService ideServices  = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
			ideServices.ShowHelpTopicFromKeyword(HelpTopicKey);
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			ShowHelp();
			// Marking the event handled keeps the base form from processing the help request
			// again.
			hevent.Handled = true;
		}

		protected abstract string HelpTopicKey {
			get;
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}
	}
}
