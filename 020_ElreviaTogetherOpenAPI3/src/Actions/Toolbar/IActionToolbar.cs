using System;
using System.Windows.Forms;

namespace Elrevia.Together.OpenAPI3.Actions.Toolbar {
	/// <summary>
	/// Delegate that updates the state of the toolbar depeneding on passed arguments.
	/// </summary>
	/// <param name="objSender">Deletegate sender.</param>
	/// <param name="objAction">The action being changed.</param>
	/// <param name="enabled">Flag shows whether the button should be enabled.</param>
	public delegate void OnRefreshActionsStateHandler(IActionToolbar objSender, IAction objAction, bool enabled);

	/// <summary>
	/// The interface for the Toolbar.
	/// </summary>
	public interface IActionToolbar {
		/// <summary>
		/// Needed for event handling. This method is called by the BuildToolbar(IActionContext objContext )
		/// </summary>
		void RefreshActionsState();

		/// <summary>
		/// Returns number of ToolbarItems.
		/// </summary>
		int Count {get;}

		/// <summary>
		/// Returns the Toolbaritem at the given position.
		/// </summary>
		IActionToolbarItem this[int nIndex] {get;}

		/// <summary>
		/// Returns a Listener for click on menuItems in RED (pre Fusion).
		/// </summary>
		ToolBarButtonClickEventHandler ToolBarButtonClickEventHandler {get;}

		/// <summary>
		/// Returns a Listener for click on menuItems in Fusion.
		/// </summary>
		ToolStripItemClickedEventHandler ToolStripItemClickedEventHandler {get;}

		/// <summary>
		/// Occurs when RefreshActionsState method is called.
		/// </summary>
		event OnRefreshActionsStateHandler OnRefreshActionsState;
	}
}
