/*
 * A pane supplies a title, a tooltip, Windows Forms content and a toolbar, and is notified through
 * OnClose.
 */
using System.Windows.Forms;

namespace Elrevia.Together.OpenAPI3.IDECore.MessagePane
{
	///<exclude/>
	public interface IMessagePane
	{
		string Title {get;}
		string ToolTip {get;}
		Control Content {get;}
		ToolBar ToolBar {get;}
		void OnClose ();
	}
}
