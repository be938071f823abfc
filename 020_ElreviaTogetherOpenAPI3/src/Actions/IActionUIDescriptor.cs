namespace Elrevia.Together.OpenAPI3.Actions {
	using System.Drawing;

    /// <summary> All IDE actions existing in the form of XML schemas has to have UIDescriptor
	/// provided in actions.xml file. The UIDescriptor contains all IDE actions  description
	/// its priority and the action group it belongs to. </summary>	
	public interface IActionUIDescriptor {
		/// <summary>
		/// Gets UI resource text (described by its key) for action.
		/// </summary>
		/// <param name="key">ui resource key ("caption" for example)</param>
		/// <returns> action resource text (for "caption" returns caption String)</returns>
		string GetUIResourceText(ActionUIResource key);

		/// <summary>
		/// Gets UI resource image deskripted by its key.
		/// </summary>
		/// <param name="key">ui resource key ("smallImage" for example)</param>
		/// <returns>image described for this resource or they close child for it</returns>
		Image GetUIResourceImage(ActionUIResource key);
		
		/// <summary>
		/// Defines action group to be used by action in a context menu, toolbar,
		/// window menu or other UI extensions. If returned action group is
		/// null, the action has not any action group.
		/// </summary>
		IActionGroup ActionGroup { get;}
		
		/// <summary>
		/// Gets priority of action. Action priority is used to sort actions,
		/// that are shown. For example: it is possible, that there are two actions
		/// in context menu and two items will be shown, the first has lower index by
		/// priority rather the second. The first item will be shown closer to the
		/// top of context menu. 
		/// </summary>
		int Priority { get;}
		
		/// <summary>
		/// Gets shortcut code for action. ShortcutCode might to be changed by Options.
		/// When UI element is creates, it takes shortcut code, and if later shortcut
		/// is changed, code will not be changed.
		/// </summary>
		int ShortcutCode { get;}
		
		/// <summary> Checks if action is checked in UI representation. </summary>
		bool Checked { get;}

		/// <summary> Checks if action is visible in UI representation. </summary>
		bool Visible { get;}
	}
}
