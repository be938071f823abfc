/*
 * Wraps an action together with the context it was built for. The tooltip, button text and large
 * icon are read from a new UI descriptor on every property access, so they follow later descriptor
 * changes.
 */
using System;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Toolbar;
namespace Elrevia.Together.Actions.Toolbar
{
	internal class ActionToolbarItem : IActionToolbarItem
	{
		public ActionToolbarItem(IAction action, IActionContext context)
		{
			myAction = action;
			myContext = context;
		}

		public string Tooltip
		{
			get 
			{
				string tooltip = myAction.GetUIDescriptor(myContext).GetUIResourceText(ActionUIResource.TOOLBAR_TOOLTIP);
				return tooltip;
			}
		}

		public string ButtonText
		{
			get 
			{
				string buttonText = myAction.GetUIDescriptor(myContext).GetUIResourceText(ActionUIResource.TOOLBAR_BUTTON_TEXT);
				return buttonText;
			}
		}

		public Image Icon
		{
			get 
			{
				Image icon = myAction.GetUIDescriptor(myContext).GetUIResourceImage(ActionUIResource.ICON_LARGE);
				return icon;
			}
		}

		/// <summary>
		/// ActionToolbar reads this to match a clicked Tag against the action's Id and to test
		/// CanApply.
		/// </summary>
		public IAction Action 
		{
			get {return myAction;}
		}
		private IAction myAction;
		private IActionContext myContext;
	}
}
