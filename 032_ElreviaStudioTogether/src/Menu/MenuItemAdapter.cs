/*
 * Connects an IDE menu item to an action found by the item's name. The update handler shows and
 * enables the item based on the action's applicability, its visibility constraints and CanApply.
 * The execute handler runs Apply and then PostApply on a new ARCHITECT context. Both handlers
 * trace exceptions instead of rethrowing them.
 */
using System;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.Actions;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Studio.Together.Menu
{
	public class MenuItemAdapter
	{
		private IOTAMenuItem _item;

		public MenuItemAdapter(IOTAMenuItem item)
		{
			_item = item;
		}

		public virtual void Item_Executed(object sender, EventArgs e)
		{
			try
			{
				// If no action is registered under the item's name, a click does nothing.
				IAction a = QUAVABEXMenuItem.GetActionByName(_item.Name);
				if (a == null)
					return;
			
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.ARCHITECT, true);
				a.Apply(context);
				a.PostApply(context);
			}
			catch (Exception ex)
			{
				DebugMonitor.TraceException(null, ex);
			}
		}

		public void Item_Updated(object sender, EventArgs e)
		{
			try
			{
				if (_item == null)
					return;

				IAction a = QUAVABEXMenuItem.GetActionByName(_item.Name);
            
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.ARCHITECT, true);
            
				if (a == null)
				{
					// An unknown name is handled like an inapplicable action, so the item is
					// disabled and usually hidden.
					correctMenu(false, null, null);
					return;
				}
			
				// The item is shown only if the action applies and the registry's visibility
				// constraints pass. The cast requires the registry to be an ActionRegistry.
				if (a.IsApplicable(context) && ((ActionRegistry)ActionsAccess.ActionRegistry).CheckVisibilityConstraints(a, context))
				{
					correctMenu(true, a, context);
				}
				else
				{
					correctMenu(false, null, null);
				}
			}
			catch (Exception ex)
			{
				DebugMonitor.TraceException(null, ex);
			}
		}

		private void correctMenu(bool doVisible, IAction action, IActionContext context)
		{
			try
			{
				if (doVisible)
				{
					_item.Visible = true;
					// Visibility and enabling are separate checks, so an applicable action can
					// appear greyed out.
					_item.Enabled = action.CanApply(context);
				}
				else
				{
					if ("mnuFormatProjectSources".Equals(_item.Name))
					{
						// mnuFormatProjectSources stays visible, but disabled
						_item.Visible = true;
					}
					else
					{
						_item.Visible = false;
					}
					_item.Enabled = false;
				}
			}
			catch
			{}
		}
	}
}
