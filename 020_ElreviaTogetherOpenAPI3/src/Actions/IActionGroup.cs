namespace Elrevia.Together.OpenAPI3.Actions {
	/// <summary>
	/// <p>
	/// <code>ActionGroup</code> defines the hierarchical structure of a popup menus available in the IDE.
	/// The OpenAPI actions may be associated with a particular action group. 
	/// </p>
	/// 
	/// <p>
	/// In alphabetical order, the documented standard action group strings are:
	/// "$create" and "$wizards".
	/// </p>
	/// </summary>
	public interface IActionGroup {
		/// <summary> Gets name of an action group.</summary>
		string Name {get;}

		/// <summary>
		/// Gets the group's priority value.
		/// </summary>
		int Priority {get;}

		/// <summary>
		/// Returns flag if group is sub-menu or group item.
		/// </summary>
		bool IsSubmenu {get;}
		
		/// <summary> Gets group caption.</summary>
		string Caption {get;}
		
		/// <summary>
		/// If group is sub-menu, this method returns parent group, null if
		/// this group deleted or dynamically changed.
		/// </summary>
		IActionGroup ParentGroup {get;}
	}
}
