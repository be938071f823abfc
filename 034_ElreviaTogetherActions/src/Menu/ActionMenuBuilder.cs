/*
 * Builds a popup menu from registered actions for a given context. BuildMenu first drops actions
 * that fail the visibility tests, then passes the rest to HiearchicActionSorter.Sort. It walks the
 * resulting group tree with buildMenu, which turns actions into items, submenu groups into nested
 * menus and the boundaries between flat groups into separators. An error while testing or building
 * a single node is traced and that node is skipped rather than aborting the whole menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Menu;
using Elrevia.Together.Actions.Cache;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Actions.Menu
{
	internal class ActionMenuBuilder : IActionMenuBuilder
	{
		public ActionMenuBuilder()
		{
		}

		/// <summary>
		/// previousGroup remembers the last flat (non-submenu) group at this level, and neither
		/// action nodes nor submenus change it. Example: flat groups A then B give A's items, a
		/// separator, then B's items. Flat A, submenu S, flat C give A's items, a separator, S,
		/// another separator, then C's items.
		/// </summary>
		private void buildMenu(ICollection nodes, ActionMenu menu, IActionContext context) 
		{
			HiearchicActionSorter.GroupNode previousGroup = null;
			foreach (HiearchicActionSorter.Node node in nodes) 
			{
				try 
				{
					if (node is HiearchicActionSorter.ActionNode) 
					{
						ActionMenuItem menuItem = ActionMenuItem.CreateMenuItem(((HiearchicActionSorter.ActionNode)node).Action, context);
						menu.Add(menuItem);
					} 
					else if (node is HiearchicActionSorter.GroupNode)
					{
						HiearchicActionSorter.GroupNode gNode = (HiearchicActionSorter.GroupNode)node;
						
						if (((previousGroup != null) && (previousGroup.ID != gNode.ID)))
						{
							menu.Add(ActionMenuItem.CreateSeparator());
						}
						if (gNode.Group.IsSubmenu) 
						{
							ActionMenuItem submenu = ActionMenuItem.CreateSubmenu(gNode.Group);
							menu.Add(submenu);
							// CreateSubmenu always creates an ActionMenu for a Submenu item, which
							// is what this cast relies on.
							buildMenu(gNode.Children, (ActionMenu)submenu.Submenu, context);
						} 
						else 
						{
							buildMenu(gNode.Children, menu, context);
							previousGroup = gNode;
						}
					}
				}
				catch (Exception e)
				{
				   DebugMonitor.TraceException(this, e);
				}
			}
		}

		public IActionMenu BuildMenu(List<IAction> actions, IActionContext context)
		{
			List<IAction> actionsFiltered = new List<IAction>();
			//For C++ we disable actions starting with "$qa_" 
			String subjectLanguage=context.Subject.getPropertyValue("$language");
			// context.Subject must be non-null here. Only a language value equal to cpp turns on
			// the $qa_ filter; a null or empty value means nothing is filtered.
			Boolean mustFilterQAActions=(subjectLanguage!=null && subjectLanguage.Length > 0) ?
				"cpp".Equals(subjectLanguage) : false;
			foreach (IAction action in actions)
			{
				if ((!mustFilterQAActions) || (!action.Id.StartsWith("$qa_")))
				{
					if (IsActionVisible(action, context)) 
					{
						actionsFiltered.Add(action);
					}
				}
			}

			ActionMenu menu = new ActionMenu();
			buildMenu(HiearchicActionSorter.Sort(actionsFiltered, context), menu, context);

			return menu;
		}

		/// <summary>
		/// An action is shown only when it is non-null and applicable, passes the registry's
		/// visibility constraints, and has a visible descriptor. If the context carries a
		/// $groupName string, the action's own group must also have that name; ancestor groups do
		/// not count. Any exception makes the action hidden.
		/// </summary>
		private bool IsActionVisible(IAction action, IActionContext context) 
		{
			bool bVisible = false;
			
			try 
			{
				if ((action != null) && (action.IsApplicable(context)) &&
					(((ActionRegistry)ActionsAccess.ActionRegistry).CheckVisibilityConstraints(action, context)))
					{

						IActionUIDescriptor descr = action.GetUIDescriptor(context);

						if ((descr != null) && (descr.Visible ))
						{
							string groupName = context.GetParameter("$groupName") as string;
							bVisible = (groupName == null || groupName == descr.ActionGroup.Name);
						}
					}
			}
			catch (Exception e) 
			{
				DebugMonitor.TraceException(this, e);
			}
			
			return bVisible;
		}

		public IActionMenu BuildMenu(IActionContext context)
		{
         List<IAction> actions = ((ActionRegistry)ActionsAccess.ActionRegistry).GetActions(context, false);
			return BuildMenu(actions, context);
		}

		/// <summary>
		/// Follows ParentGroup links to the top of the chain; returns null if the action has no
		/// group.
		/// </summary>
		private IActionGroup GetRootGroup(IAction action, IActionContext context) 
		{
			IActionGroup rootGroup = action.GetUIDescriptor(context).ActionGroup;
			if (rootGroup != null) {
				IActionGroup parent;
				for (parent = rootGroup.ParentGroup; parent != null; parent = parent.ParentGroup) 
				{
					rootGroup = parent;
				}
			}
			return rootGroup;
		}

		private IActionGroup GetSubmenuGroup(IAction action, IActionContext context) 
		{
			//Return the first parent group marked as "submenu" in the group hierarchy of the given action
			IActionGroup group = action.GetUIDescriptor(context).ActionGroup;
			// Stays null when no group in the chain is marked as a submenu.
			IActionGroup result = null;
			while (group != null) {
				if (group.IsSubmenu) {
					result = group;
					break; 
				}
				group = group.ParentGroup;
			}
			return result;
		}

		/// <summary>
		/// Example: an action in group G whose parent S is a submenu returns G. If G is itself a
		/// submenu, G is returned. If no group in the chain is a submenu, the result is null.
		/// </summary>
		private IActionGroup GetTopSubmenuGroup(IAction action, IActionContext context) 
		{
			//Return the child of the first parent group marked as "submenu" in the group hierarchy of the given action
			IActionGroup group = action.GetUIDescriptor(context).ActionGroup;
			IActionGroup newLast = group;
			IActionGroup result = null;
			while (group != null) {
				if (group.IsSubmenu) {
					result = newLast;  //the child of this one is the one we are looking for
					break; 
				}
				newLast = group;
				group = group.ParentGroup;
			}
			return result;
		}

	}
}
