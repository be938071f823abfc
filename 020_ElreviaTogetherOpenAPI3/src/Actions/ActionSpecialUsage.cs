using System;

namespace Elrevia.Together.OpenAPI3.Actions {
	/// <summary>
	/// Special places an action is used in besides its use areas (019's model view actions name them).
	/// </summary>
	[Flags]
	public enum ActionSpecialUsage {
		DEFAULT_EDIT_NODE_SUBJECT = 1,
		DOUBLE_CLICK = 2,
		REMOVE_SEPARATOR_BEFORE_ACTION_IN_MENU = 4,
	}
}
