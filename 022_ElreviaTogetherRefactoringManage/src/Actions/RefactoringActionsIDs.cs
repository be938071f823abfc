namespace Elrevia.Together.Refactoring.Manager.Actions
{
	/// <summary>
	///     Description of RefactoringActionsIDs.
	/// </summary>
	internal class RefactoringActionsIDs
	{
		/// <summary>
		/// ID of the Refactoring menu action group
		/// </summary>
		internal const string REFACTORING_MENU_GROUP = "$refactoring";
		/// <summary>
		/// Prefix for Refactoring dynamic action IDs
		/// they have as suffix refactoring ID
		/// </summary>
		internal const string DYNAMIC_REFACTORING_ID_PREFIX =
			REFACTORING_MENU_GROUP + ".context.";
		/// <summary>
		/// Prefix for Refactoring static action IDs
		/// they have as suffix refactoring ID
		/// </summary>
		internal const string STATIC_REFACTORING_ID_PREFIX =
			REFACTORING_MENU_GROUP + ".tools.";
		/// <summary>
		/// ID of the Refactoring dynamic submenu
		/// </summary>
		internal const string REFACTORING_DSECT_ID =
			REFACTORING_MENU_GROUP + ".dynamic";
		/// <summary>
		/// ID of the Hierarchy menu action group
		/// </summary>
		internal const string HIERARCHY_MENU_GROUP = "$hierarchy";
		/// <summary>
		/// ID of the Hierarchy action
		/// </summary>
		internal const string HIERARCHY_ID = HIERARCHY_MENU_GROUP + ".view";
		/// <summary>
		/// ID of the Search for Usages menu action group
		/// </summary>
		internal const string SFU_MENU_GROUP = "$search_for_usages.grp";
		/// <summary>
		/// ID of the Search for Usages command
		/// </summary>
		internal const string SFU_ITEM_ID = "$search_for_usages.id";
	}
}
