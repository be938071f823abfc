/*
 * Runs a go-to-definition action when the mouse is pressed on a shape. The action id depends on
 * the Shift key and is looked up in the action registry. The action runs as an undoable action
 * only if it exists and applies to the current diagram element context.
 */
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.DiagramClass.Diagram.Tool
{
	/// <summary>
	/// This class defines a default tool, used the mouse down on SCShapes.
	/// </summary>
	internal class SCShapeDoubleClickTool : BaseTool
	{
		internal SCShapeDoubleClickTool()
			: base()
		{
		}

		public override void MouseDown(MouseEventArgs evt)
		{
			// Shift is read from the current keyboard state rather than from evt. Holding it
			// selects "$goto_definition"; otherwise the default variant is used.
			string actionId = ((Control.ModifierKeys & Keys.Shift) != 0)
				? "$goto_definition"
				: "$goto_definition_default";
			IAction action = ActionsAccess.ActionRegistry.GetAction(actionId);
			// If the action is not registered, the press does nothing.
			if (action != null)
			{
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.DIAGRAM_ELEMENT, true);
				if (action.IsApplicable(context) && action.CanApply(context))
				{
					ActionsUtil.ExecuteUndoableAction(action, context);
				}
			}
		}
	}
}
