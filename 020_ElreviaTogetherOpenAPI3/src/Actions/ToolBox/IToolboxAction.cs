namespace Elrevia.Together.OpenAPI3.Actions.ToolBox {
	/// <summary>
	/// The interface for the Toolbox Action.
	/// </summary>
	
	public interface IToolboxAction {
		/// <summary>
		/// Returns if a given action is enabled.
		/// </summary>
		/// <param name="objActions">Entire collection of actions.</param>
		/// <returns>true, if the action is enabled, otherwise false.</returns>
		bool IsEnabled(IActionContext objActions);
	}
}
