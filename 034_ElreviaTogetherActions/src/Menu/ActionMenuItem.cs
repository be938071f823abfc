/*
 * Represents one entry of an ActionMenu, chosen through the three Create factories: an action
 * item, a separator, or a submenu that heads a nested ActionMenu. An item keeps its action, the
 * context it was built for and that action's UI descriptor taken at construction. Caption, Icon
 * and Checked read that stored descriptor, while Enabled and the click handler ask the action
 * again on each call. Kinds a property does not apply to get a neutral value such as null, 0, true
 * or false.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Menu;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Actions;

namespace Elrevia.Together.Actions.Menu
{
	internal class ActionMenuItem : IActionMenuItem
	{
		public enum MenuItemKind 
		{
			Item = 0,
			Separator,
			Submenu
		}
		
		
		private ActionMenuItem(MenuItemKind kind, IAction action, IActionGroup group, IActionContext context)
		{
			myKind = kind;
			myAction = action;
			myContext = context;
			myGroup = group;

			if (kind == MenuItemKind.Item) 
			{
				// Only items get a descriptor, and Caption, Icon and Checked read it only for that
				// kind.
				myUIDescriptor = action.GetUIDescriptor(context);
			}
			
			if (kind == MenuItemKind.Submenu) 
			{
				mySubmenu = new ActionMenu();
			}			
		}

		public static ActionMenuItem CreateMenuItem(IAction action, IActionContext context)
		{
			return new ActionMenuItem(MenuItemKind.Item, action, null, context);
		}

		public static ActionMenuItem CreateSeparator() 
		{
			return new ActionMenuItem(MenuItemKind.Separator, null, null, null);
		}

		public static ActionMenuItem CreateSubmenu(IActionGroup group)
		{
			return new ActionMenuItem(MenuItemKind.Submenu, null, group, null);
		}

		public bool IsSeparator 
		{
			get {return myKind == MenuItemKind.Separator;}
		}
		
		public string Caption 
		{
			get 
			{
				string caption = null;
				switch (myKind) 
				{
					case MenuItemKind.Item: 
						caption = myUIDescriptor.GetUIResourceText(ActionUIResource.POPUP_MENU_CAPTION);
						break;
					case MenuItemKind.Separator:
						caption = "-";
						break;
					case MenuItemKind.Submenu:
						caption = myGroup.Caption;
						break;
				}
				return caption;
			}
		}

		public System.Drawing.Image Icon 
		{
			get 
			{
				System.Drawing.Image icon = null;
				if (myKind == MenuItemKind.Item) 
				{
					icon = myUIDescriptor.GetUIResourceImage(ActionUIResource.ICON_SMALL);
				}
				return icon;
			}
		}

		public int ShortcutCode 
		{
			get 
			{
				int shortcutCode = 0;
				if (myKind == MenuItemKind.Item) 
				{
					// Unlike Caption and Icon, this fetches the descriptor again on every read.
					shortcutCode = myAction.GetUIDescriptor(myContext).ShortcutCode;
				}
				return shortcutCode;
			}
		}

		public System.EventHandler EventHandler 
		{
			get 
			{
				System.EventHandler ev = null;
				if (myKind == MenuItemKind.Item) 
				{
					ev = new System.EventHandler(PerformAction);
				}
				return ev;
			}
		}

      public IAction Action 
		{
			get {return myAction;}
		}

		public bool Enabled 
		{
			get 
			{
				bool bEnabled = true;
				if (myKind == MenuItemKind.Item) 
				{
					bEnabled = myAction.CanApply(myContext);
				}
				return bEnabled;
			}
		}
		
		public bool Checked 
		{
			get {return myKind == MenuItemKind.Item && myUIDescriptor.Checked;}
		}
		
		public bool IsSubmenu 
		{
			get {return myKind == MenuItemKind.Submenu;}
		}

		public IActionMenu Submenu 
		{
			get {return mySubmenu;}
		}

		/// <summary>
		/// CanApply is checked again at click time because the menu may have been built earlier.
		/// The action then runs through ActionsUtil.ExecuteUndoableAction with a context that
		/// ContextCreator derives from the stored one.
		/// </summary>
		private void PerformAction(object sender, EventArgs args) 
		{
			if (myKind == MenuItemKind.Item)
			{
				if (myAction.CanApply(myContext)) 
				{
					ActionsUtil.ExecuteUndoableAction (myAction, ActionsAccess.ContextCreator.CreateContext (myContext));
				}
			}
		}

		/// <summary>
		/// Valid only for Submenu items; the other kinds have no submenu to add to.
		/// </summary>
		public void AddSubmenuItem(IActionMenuItem item)
		{
			mySubmenu.Add(item);
		}

		private MenuItemKind myKind;
      private IAction myAction;
      private IActionContext myContext;
		private  ActionMenu mySubmenu;
		private IActionGroup myGroup;
		private IActionUIDescriptor myUIDescriptor;
	}
}
