using System;
using System.Drawing;

namespace Elrevia.Together.OpenAPI3.Actions.Menu {
	/// <summary>
	/// Item of Action Menu.
	/// </summary>
	public interface IActionMenuItem {
		/// <summary>
		/// Tells wether it is Separator.
		/// </summary>
		bool IsSeparator {get;}
		
		/// <summary>
		/// Returns Caption.
		/// </summary>
		string Caption {get;}
		
		/// <summary>
		/// Returns Icon.
		/// </summary>
		Image Icon {get;}
		
		/// <summary>
		/// Returns ShortcutCode.
		/// </summary>
		int ShortcutCode {get;}

		/// <summary>
		/// Returns Listener.
		/// </summary>
		EventHandler EventHandler {get;}
		
		/// <summary>
		/// Returns the action associated with this MenuItem.
		/// </summary>
		IAction Action {get;}
		
		/// <summary>
		/// Returns true if this menu item is enabled.
		/// </summary>
		bool Enabled {get;}

		/// <summary>
		/// Returns true if this menu item is checked.
		/// </summary>
		bool Checked {get;}

		/// <summary>
		/// Returns true if this menu item is Submenu.
		/// </summary>
		bool IsSubmenu {get;}

		/// <summary>
		/// Returns Submenu.
		/// </summary>
		IActionMenu Submenu {get;}
	}
}
