/*
 * Holds the toolbar items for one use area and runs their actions when a button is clicked. Clicks
 * arrive from either a classic ToolBar or a ToolStrip through the two handler properties, and both
 * route to PerformAction. PerformAction recovers the action id from the clicked control's Tag, so
 * each action's Id must be stored there as a string. Both RefreshActionsState and PerformAction
 * build a new context from the current selection rather than reusing the one used to build the
 * toolbar.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Toolbar;

namespace Elrevia.Together.Actions.Toolbar
{
	internal class ActionToolbar : IActionToolbar
	{
		public ActionToolbar(ActionUseArea useArea)
		{
			myUseArea = useArea;
		}

		public int Count
		{
			get {return myItems.Count;}
		}

		public IActionToolbarItem this[int index]
		{ 
			get  
			{ 
				return (myItems[index] as IActionToolbarItem); 
			}	
		}

		/// <summary>
		/// Does nothing when there are no subscribers. Otherwise one new context is shared by all
		/// items, and each item's action is reported with its CanApply result.
		/// </summary>
		public void RefreshActionsState()
		{
			if (myOnRefreshActionsState != null) 
			{
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(myUseArea, true);
				int iMax = myItems.Count;
				for (int i=0; i < iMax; i++) 
				{
					IAction action = ((IActionToolbarItem)myItems[i]).Action;
					bool bEnabled = action.CanApply(context);
					myOnRefreshActionsState(this, action, bEnabled);					
				}
			}
		}

		public ToolBarButtonClickEventHandler ToolBarButtonClickEventHandler
		{
			get 
			{
				// PerformAction takes plain EventArgs, and delegate parameter contravariance lets
				// it bind to this more specific handler type.
				ToolBarButtonClickEventHandler handler = new ToolBarButtonClickEventHandler(PerformAction);

				return handler;
			}
		}
		
		public ToolStripItemClickedEventHandler ToolStripItemClickedEventHandler
		{
			get 
			{
				ToolStripItemClickedEventHandler handler = new ToolStripItemClickedEventHandler(PerformAction);

				return handler;
			}
		}
		
		public event OnRefreshActionsStateHandler OnRefreshActionsState 
		{
			add 
			{
				myOnRefreshActionsState += value;
			}
			remove 
			{
				myOnRefreshActionsState -= value;
			}
		}

		internal void Add(IActionToolbarItem item)
		{
			myItems.Add(item);
		}


		private void PerformAction_button(object sender, ToolBarButtonClickEventArgs args) 
		{
			PerformAction(sender, args);
		}
		
		private void PerformAction_item(object sender, ToolStripItemClickedEventArgs args) 
		{
			PerformAction(sender, args);
		}

		/// <summary>
		/// Event args of any other type are ignored. Only the first item whose action Id matches is
		/// considered; if that action cannot apply, the search stops without running anything.
		/// </summary>
		private void PerformAction(object sender, EventArgs args) 
		{
			string actionId;
			ToolBarButtonClickEventArgs buttonargs = args as ToolBarButtonClickEventArgs;
			if (buttonargs != null) 
			{
				actionId = (string) buttonargs.Button.Tag;
			} 
			else 
			{
				ToolStripItemClickedEventArgs itemargs = args as ToolStripItemClickedEventArgs;

				if (itemargs != null) 
				{
					actionId = (string) itemargs.ClickedItem.Tag;
				} 
				else 
				{
					return;
				}
			}

			int iMax = myItems.Count;
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(myUseArea, true);
			for (int i=0; i<iMax; i++) 
			{
				IAction action = ((IActionToolbarItem)myItems[i]).Action;
				if (actionId.Equals(action.Id))
				{
					if (action.CanApply(context)) 
					{
                  Elrevia.Together.InternalAPI.Util.ActionsUtil.ExecuteUndoableAction(action, context);
						return;
					}
					break;
				}
			}
		}

		private OnRefreshActionsStateHandler myOnRefreshActionsState;
		private ActionUseArea myUseArea;
		private ArrayList myItems = new ArrayList();
	}
}
