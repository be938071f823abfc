using System;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Together.Menu;

namespace Elrevia.Studio.Together.Menu {
	/// <summary>
	/// FormatProjectContextMenu adds the format project command to the Project Manager menu.
	/// </summary>
	public class FormatProjectContextMenu : IOTAProjectMenuCreatorNotifier {
		#region Private fields

    private int m_index;
		private QUAVABEXMenuItem formatProject;

		#endregion Private fields

		/// <summary>
		/// Initialize a new instance of the FormatProjectContextMenu object
		/// </summary>
		public FormatProjectContextMenu() {
			IOTAProjectManagerMenuServices menuServices = (IOTAProjectManagerMenuServices)ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));
			// The returned index is kept so Destroyed can unregister this exact notifier.
			m_index = menuServices.AddMenuCreatorNotifier(this);

			// This must be built after the notifier is registered only because of field order.
			// AddMenu reads its Name and Text.
			this.formatProject = new QUAVABEXMenuItem("$format_project_dialog", null);
    }

		#region IOTAProjectMenuCreatorNotifier implementation

		/// <summary>
		/// Called when the notifier is destroyed.
		/// Removes this menu creator notifier from the IDE
		/// </summary>
		public void Destroyed() {
			IOTAProjectManagerMenuServices _pms = (IOTAProjectManagerMenuServices) ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));
      _pms.RemoveMenuCreatorNotifier(m_index);
    }

		/// <summary>
		/// Method that checks, if the context menu supports handling of the specified identifier.
		/// </summary>
		/// <param name="ident">Represents the identifier for checking</param>
		/// <returns>
		/// True if the CanHandle method supports (can handle) the item that the specified identifier represents, 
		/// otherwise false
		/// </returns>
		public bool CanHandle(String ident) {
			// Any exception during the project lookup counts as "cannot handle" instead of
			// reaching the IDE.
			try {
				IOTAProject prj = MenuHelper.getProjectFromContext(ident);
				// Only the project container node gets the command, and only when a project can be
				// resolved from the identifier.
				if (prj != null && ident.Equals(OTAContainerTypes.sProjectContainer)) {
					return true;
				}
			}
			catch {
			}
			return false;
		}

		/// <summary>
		/// Method that adds the project context menu in the IDE
		/// </summary>
		/// <param name="Ident">Represents item identifier</param>
		public IOTAMenuItem AddMenu(String Ident) {
			IOTAProjectManagerMenuServices _pms =
				(IOTAProjectManagerMenuServices)ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));

			// The menu item is registered under the action name, and its caption comes from the
			// action's UI descriptor.
			IOTAMenuItem _item =
				_pms.CreateMenuItem(formatProject.Name, formatProject.Text);

			MenuItemAdapter _a = new MenuItemAdapter(_item);

			// The adapter handles update and execute events for the item created here.
			_item.Updated += new EventHandler(_a.Item_Updated);
			_item.Executed += new EventHandler(_a.Item_Executed);

			return _item;
		}

		#endregion IOTAProjectMenuCreatorNotifier implementation

	}
}
