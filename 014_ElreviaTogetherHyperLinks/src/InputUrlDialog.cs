using System;
using System.Windows.Forms;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// Asks for a web address or a file. A file under the project folder is kept relative to it.
	/// </summary>
	internal class InputUrlDialog : Form
	{
		public InputUrlDialog( string projectPath )
		{
			myProjectPath = projectPath;
			Text = "URL";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new System.Drawing.Size( 420, 70 );

			myUrlBox = new TextBox();
			myUrlBox.SetBounds( 8, 8, 320, 20 );
			Button browse = new Button();
			browse.Text = "...";
			browse.SetBounds( 336, 7, 76, 23 );
			browse.Click += new EventHandler( OnBrowse );
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 256, 40, 75, 23 );
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( 337, 40, 75, 23 );
			Controls.AddRange( new Control[] { myUrlBox, browse, ok, cancel } );
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Url
		{
			get
			{
				string url = myUrlBox.Text.Trim();
				if ( System.IO.Path.IsPathRooted( url ) )
				{
					url = HyperlinkManager.ToRelativePath( myProjectPath, url );
				}
				return url;
			}
		}

		private void OnBrowse( object sender, EventArgs e )
		{
			using ( OpenFileDialog dialog = new OpenFileDialog() )
			{
				if ( dialog.ShowDialog( this ) == DialogResult.OK )
				{
					myUrlBox.Text = dialog.FileName;
				}
			}
		}

		private string myProjectPath;
		private TextBox myUrlBox;
	}
}
