using System.Drawing;

namespace Elrevia.Together.OpenAPI3.Actions.Toolbar {
	/// <summary>
	/// Interface for item of ActionToolbar which can become Button or ComboButton.
	/// </summary>
	
	public interface IActionToolbarItem {
		/// <summary>
		/// Returns the tooltip of this button.
		/// </summary>
		string Tooltip {get;}
		
		/// <summary>
		/// Returns the display name for the toolbar button.
		/// </summary>
		string ButtonText {get;}
		
		/// <summary>
		/// Returns the buttonIcon.
		/// </summary>
		Image Icon {get;}
		
		/// <summary>
		/// Returns the associated Action.
		/// </summary>
		IAction Action {get;}
	}
}
