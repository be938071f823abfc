namespace Elrevia.Together.OpenAPI3.Actions.Menu {

	/// <summary>
	/// Interface builder for the Menu.
	/// </summary>
	public interface IActionMenuBuilder {
		/// <summary>
		/// This will return the <code>ActionMenu</code> instance with collected IActions,
		/// based on the context.
		/// </summary>
		/// <param name="objContext">context to take actions from.</param>
		/// <returns>new instance of <code>ActionMenu</code>.</returns>
		IActionMenu BuildMenu(IActionContext objContext);
	}
}
