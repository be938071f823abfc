/*
 * Shows a message in a fixed dialog that closes with Yes from replaceBtn, No from renameBtn (also
 * the Enter default) or Cancel from cancelBtn (also Escape); the constructor enlarges the form to
 * fit the message, and callers read dontShow through IsDontShowChecked.
 */
using System.ComponentModel;
using System.Windows.Forms;

using System.Resources;

namespace Elrevia.Together.XMIExchange.util
{
	public class RenameDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button replaceBtn;
		private System.Windows.Forms.Button renameBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.CheckBox dontShow;
		private System.Windows.Forms.Label message;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RenameDlg(string msg)
		{
			// Runs before InitializeComponent, whose resource lookups follow the current UI
			// culture.
			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
			InitializeComponent();
			message.Text = msg;
			int nCharactersPerLine = message.PreferredWidth;
			// Estimates the number of wrapped lines as single-line width divided by label width;
			// for example, 600/250 gives 2, so the form grows by three label heights, with one
			// extra for a partial line.
			int nLines = nCharactersPerLine / message.Width;
			int fontHeight = message.Height;
			this.Height += (nLines + 1) * fontHeight;
		}

		public virtual bool IsDontShowChecked()
		{
			return dontShow.Checked;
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

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RenameDlg ) );
			this.dontShow = new System.Windows.Forms.CheckBox();
			this.replaceBtn = new System.Windows.Forms.Button();
			this.renameBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.message = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// dontShow
			// 
			resources.ApplyResources( this.dontShow, "dontShow" );
			this.dontShow.Name = "dontShow";
			// 
			// replaceBtn
			// 
			resources.ApplyResources( this.replaceBtn, "replaceBtn" );
			this.replaceBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.replaceBtn.Name = "replaceBtn";
			// 
			// renameBtn
			// 
			resources.ApplyResources( this.renameBtn, "renameBtn" );
			this.renameBtn.DialogResult = System.Windows.Forms.DialogResult.No;
			this.renameBtn.Name = "renameBtn";
			// 
			// cancelBtn
			// 
			resources.ApplyResources( this.cancelBtn, "cancelBtn" );
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Name = "cancelBtn";
			// 
			// message
			// 
			resources.ApplyResources( this.message, "message" );
			this.message.Name = "message";
			// 
			// RenameDlg
			// 
			this.AcceptButton = this.renameBtn;
			resources.ApplyResources( this, "$this" );
			this.CancelButton = this.cancelBtn;
			this.Controls.Add( this.message );
			this.Controls.Add( this.cancelBtn );
			this.Controls.Add( this.renameBtn );
			this.Controls.Add( this.replaceBtn );
			this.Controls.Add( this.dontShow );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenameDlg";
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );
			ldr.ResourceLoader.load_resources( this );

		}
		#endregion
	}
}
