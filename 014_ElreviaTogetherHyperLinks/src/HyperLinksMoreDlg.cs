using System;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// Lists all hyperlinks of an element; the chosen one is opened by the caller.
	/// </summary>
	internal class HyperLinksMoreDlg : Form
	{
		public HyperLinksMoreDlg( Entity owner )
		{
			Text = "Hyperlinks";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size( 360, 240 );

			myList = new ListBox();
			myList.SetBounds( 8, 8, 344, 192 );
			myList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			myList.DoubleClick += new EventHandler( OnListDoubleClick );
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 196, 208, 75, 23 );
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( 277, 208, 75, 23 );
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange( new Control[] { myList, ok, cancel } );
			AcceptButton = ok;
			CancelButton = cancel;

			if ( owner != null )
			{
				IUrlItemEnumeration urls = HyperlinkManagerAccess.HyperlinkManager.GetHyperlinks( owner );
				while ( urls.hasMoreElements() )
				{
					myList.Items.Add( urls.next() );
				}
			}
		}

		/// <summary>
		/// The selected hyperlink, or null.
		/// </summary>
		public IUrlItem GotoUrl
		{
			get { return myList.SelectedItem as IUrlItem; }
		}

		private void OnListDoubleClick( object sender, EventArgs e )
		{
			if ( myList.SelectedItem != null )
			{
				DialogResult = DialogResult.OK;
			}
		}

		private ListBox myList;
	}
}
