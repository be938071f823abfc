/*
 * Creates an ActionToolbar by wrapping, in list order, each action whose UI descriptor is visible
 * in the given context; the toolbar takes its use area from that context.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Toolbar;

namespace Elrevia.Together.Actions.Toolbar
{
	internal class ActionToolbarBuilder : IActionToolbarBuilder
	{
		public ActionToolbarBuilder()
		{
		}

		public IActionToolbar BuildToolbar(List<IAction> actions, IActionContext context)
		{
			ActionToolbar toolbar = new ActionToolbar(context.UseArea);
			// A null list yields an empty toolbar.
			if (actions != null) 
			{
				foreach (IAction action in actions)
				{
					if (action.GetUIDescriptor(context).Visible) 
					{
						toolbar.Add(new ActionToolbarItem(action, context));
					}
				}
			}
			return toolbar;
		}

		public IActionToolbar BuildToolbar(IActionContext context)
		{
			// Visibility is checked only at build time, so later descriptor changes do not add or
			// remove buttons.
			List<IAction> actions = ActionsAccess.ActionRegistry.GetActions(context);
			return BuildToolbar(actions, context);
		}
	}
}
