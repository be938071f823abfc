#pragma warning disable 1591
namespace Elrevia.Together.Refactoring.Plugins.UI
{
	using System.Resources;
	using System.Windows.Forms;

	/// <summary>
	/// This dialog is used for inline variable refactoring. User should confirm
	/// that he wants to really inline selected variable
	/// </summary>
	public class InlineVariableDialog : Util.RefactoringDialogBaseNew
	{
		private Label lblQuestion;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
		public InlineVariableDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fill controls with current values
		/// </summary>
		protected override void fillControls()
		{
			string confirmationText = Parameters.ConfirmationText;
			// Measures with the label's own font so the size matches the drawn text. The float
			// result is truncated below, e.g. 120.7 becomes 120.
			System.Drawing.SizeF sf = CreateGraphics().MeasureString (confirmationText, lblQuestion.Font);
			//We can not change returned Size, so convert Size to int values
			int currentWidth = (int)sf.Width;
			int currentHeight = (int)sf.Height;
			//Adjust width and height
			if (lblQuestion.Width < currentWidth)
				lblQuestion.Width = currentWidth;
			if (lblQuestion.Height < currentHeight)
				lblQuestion.Height = currentHeight;
			//Width is 2 * left internal + width of text on lblQuestion
			int left = lblQuestion.Left;
			// This is the same test as 2 * left + currentWidth > Width, so the form only grows and
			// never shrinks. E.g. left 8, text 300 and Width 250 give Width 316.
			if (left + currentWidth > Width - left)
				Width = 2 * left + currentWidth;
			//Height is 3 * top internal + height of text on lblQuestion
			int top = lblQuestion.Top;
			// Grows once 2 * top + text height exceeds Height, but grows to 3 * top + text height.
			// E.g. top 10, text height 90 and Height 100 give Height 120.
			if (top + currentHeight > Height - top)
				Height = 3 * top + currentHeight;
			//Set confirmation text
			lblQuestion.Text = confirmationText;
		}
		
		/// <summary>
		/// Return parameters for inline variable refactoring
		/// </summary>
		protected com.elrevia.refactoring.plugins.inline.InlineVariableParameters Parameters
		{
			get
			{
				return (com.elrevia.refactoring.plugins.inline.InlineVariableParameters)Worker.Parameters;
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

		/// <summary>
		/// Help topic that can be used for getting help
		/// </summary>
		protected override string HelpTopicKey
		{
			get
			{
				return "Help.Topic.InlineVariableDialog"; //NOI18N
			}
		}
		
#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InlineVariableDialog));
			this.lblQuestion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk"); //NOI18N
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel"); //NOI18N
			// 
			// cbPreview
			// 
			resources.ApplyResources(this.cbPreview, "cbPreview"); //NOI18N
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp"); //NOI18N
			// 
			// lblQuestion
			// 
			resources.ApplyResources(this.lblQuestion, "lblQuestion"); //NOI18N
			this.lblQuestion.Name = "lblQuestion"; //NOI18N
			// 
			// InlineVariableDialog
			// 
			resources.ApplyResources(this, "$this"); //NOI18N
			this.Controls.Add(this.lblQuestion);
			this.Name = "InlineVariableDialog"; //NOI18N
			this.Controls.SetChildIndex(this.cbPreview, 0);
			this.Controls.SetChildIndex(this.btnOk, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnHelp, 0);
			this.Controls.SetChildIndex(this.lblQuestion, 0);
			this.ResumeLayout(false);
			global::ldr.ResourceLoader.load_resources(this);
		}
#endregion
	}
}
#pragma warning restore 1591
