using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.Actions.Toolbar {
	/// <summary>
	/// Interface for building the Action Toolbar.
	/// </summary>
	public interface IActionToolbarBuilder {
		/// <summary>
		/// Returns an ActionToolbar with all IActions and UIDescriptors as given in the context.
		/// </summary>
		///<param name="actions">Sorted list of actions to add.</param>
		/// <param name="objContext">the ActionContext</param>
		/// <returns>Toolbar </returns>
		IActionToolbar BuildToolbar(List<IAction> actions, IActionContext objContext);

		/// <summary>
		/// Returns an ActionToolbar with all IActions and UIDescriptors as given in the context.
		/// </summary>
		/// <param name="objContext">the ActionContext</param>
		/// <returns>Toolbar </returns>
		IActionToolbar BuildToolbar(IActionContext objContext);
	}
}
