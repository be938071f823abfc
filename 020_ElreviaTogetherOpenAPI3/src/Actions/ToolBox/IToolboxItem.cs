using System;
using System.Drawing;

namespace Elrevia.Together.OpenAPI3.Actions.ToolBox {
	/// <summary>
	/// The interface for the individual items of the Toolbox
	/// </summary>
	public interface IToolboxItem  {
		
		/// <summary>
		/// Returns the Action associated with this Toolbox item.
		/// </summary>
		IAction Action {
			// Gets the action run when this item is used, the same kind of object the registry
			// returns.
			get;
		}
		
		/// <summary>
		/// Returns an <code>Image</code> icon that can be displayed, eg. on a Button.
		/// </summary>
		Image Image {
			// Gets the image shown for this item.
			get;
		}
		
		/// <summary>
		/// Returns an optional text that can be associated with this Toolbox item.
		/// </summary>
		string Text {
			// Gets text for the item, which may be absent.
			get;
		}
		
		/// <summary>
		/// Returns true, if this Item is valid for the given parameters.
		/// </summary>
		bool IsEnabled {
			// Gets whether the item is enabled in the current state of the toolbox.
			get;
		}
	}
}
