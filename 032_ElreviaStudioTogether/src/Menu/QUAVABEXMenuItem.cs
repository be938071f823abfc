/*
 * Describes one menu item by its name, action ID, reference, location and help context. Its Text
 * and Bitmap are resolved through the action registry. A static table maps each name to its action
 * ID, and every constructor fills it, so GetActionByName works only after an item with that name
 * has been built. The shortest constructor trims '$' from both ends of the ID for the name, so
 * "$format_project_dialog" gives the name format_project_dialog while the action ID keeps the '$'.
 */
using System;
using System.Drawing;
using System.Collections;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Studio.Together.Menu {
	/// <summary>
	/// Holds Menu item representation
	/// </summary>
	public class QUAVABEXMenuItem {

		private String name;
		private String reference;
		private String actionID;
		private Elrevia.Studio.ToolsAPI.OTAMenuItemLocation location;
		private int helpContext;

		public String Name { get { return this.name; } }
		public String Reference { get { return this.reference; } }
		public String ActionID { get { return this.actionID; } }
		public Elrevia.Studio.ToolsAPI.OTAMenuItemLocation Location { get { return this.location; } }
		public int HelpContext { get { return this.helpContext; } }
    /// <summary>
    /// Looks the action up again on each read; an unknown name passes a null ID to the registry.
    /// </summary>
    public String Text { get { return Action.GetUIDescriptor(ActionsAccess.ContextCreator.CreateContext(ActionUseArea.INSTANCE, true)).GetUIResourceText(ActionUIResource.UIRES_NAME); } }
		public IAction Action {
			get {
				return QUAVABEXMenuItem.GetActionByName(Name);
			}
		}
		public Bitmap Bitmap { get { return Action.GetUIDescriptor(ActionsAccess.ContextCreator.CreateContext(ActionUseArea.INSTANCE, true)).GetUIResourceImage(ActionUIResource.UIRES_SMALLICON_IMAGE) as Bitmap; } }

		/// <summary>
		/// Create a new QUAVABEXMenuItem object
		/// </summary>
		/// <param name="actionID"> ID of the action behind this menu item </param>
		public QUAVABEXMenuItem(String actionID, String reference)
			: this(actionID.Trim('$'), actionID, reference) {
		}

		/// <summary>
		/// Create a new QUAVABEXMenuItem object
		/// </summary>
    public QUAVABEXMenuItem(String name, String actionID, String reference)
			: this(name, actionID, reference, Elrevia.Studio.ToolsAPI.OTAMenuItemLocation.After, 0) {
		}

    public QUAVABEXMenuItem(String name, String actionID, String reference, int helpContext)
			: this(name, actionID, reference, Elrevia.Studio.ToolsAPI.OTAMenuItemLocation.After, helpContext) {
		}

    public QUAVABEXMenuItem(String name, String actionID, String reference, Elrevia.Studio.ToolsAPI.OTAMenuItemLocation location)
			: this(name, actionID, reference, location, 0) {
		}

    public QUAVABEXMenuItem(String name, String actionID, String reference, Elrevia.Studio.ToolsAPI.OTAMenuItemLocation location, int helpContext) {
			this.name = name;
			this.reference = reference;
			this.actionID = actionID;
			this.location = location;
			this.helpContext = helpContext;
      // A later item with the same name replaces the earlier mapping.
      actionIDs[name] = actionID;
		}

    private static string GetActionIDByName(string name) {
      return actionIDs[name] as String;
    }

    /// <summary>
    /// Resolves in two steps, from name to action ID through the static table and then from ID to
    /// action through ActionRegistry.
    /// </summary>
    public static IAction GetActionByName(string name) {
      return ActionsAccess.ActionRegistry.GetAction(GetActionIDByName(name));
    }

    private static Hashtable actionIDs = new Hashtable();
	}
}
