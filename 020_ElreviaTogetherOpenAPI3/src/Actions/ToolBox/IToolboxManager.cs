using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.Actions.ToolBox {

	/// <summary>
	/// The interface for the Toolbox manager.
	/// Responsible for representation of Toolbox items and the the realization of changes
	/// depends on Action context.
	/// </summary>
	public interface IToolboxManager {
		/// <summary>
		/// This allows you to get and set the selected panes of the Toolbox.
		/// No needs to refresh the Toolbox, as the change of the state will
		/// trigger the refresh automatically. 
		/// </summary>
		/// <param name="value">Selected Toolbox collections.</param>
		List<IToolboxPane> SelectedPanes {
			// Gets the panes currently selected.
			get;
			// Sets the selected panes; per the summary the toolbox refreshes itself, so callers
			// need not call Refresh afterward.
			set;
		}

		/// <summary>
		/// This will return the currently selected action.
		/// </summary>
		IAction SelectedAction {
			// Gets the current selection, which ActionCompleted clears.
			get;
		}

		/// <summary>
		/// This method will take the actions from the context and create all needed
		/// panes and actions for the Toolbox.
		/// </summary>
		/// <param name="context">ActionContext instance with all actions.</param>
		/// <returns>PanesList with corresponding to actions panes.</returns>
		List<IToolboxPane> GetToolboxPanes(IActionContext context);

		/// <summary>
		/// Refreshes the Toolbox with actual objects, based on the Context returned by
		/// the System.
		/// </summary>
		void Refresh();

		/// <summary>
		/// This will change the state of the Toolbox to be unselected.
		/// </summary>
		void ActionCompleted();
	}
}
