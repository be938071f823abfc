/*
 * Sets an entity's @link property to the one link type fixed at construction, and shows the action
 * as checked when @link already holds that type. Each method works on GetRealSubject of the
 * context and returns false when there is no subject or the model vetoes.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics.Actions;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	internal class SetLinkTypeAction : BaseDiagramAction
	{
		private string myType;

		public SetLinkTypeAction(ActionInitializer initializer, string type)
			: base( initializer )
		{
			myType = type;
		}

		protected override bool IsCheckedState(IActionContext context)
		{
			bool isChecked = false;

			Entity entity = GetRealSubject(context);
			if (entity != null)
			{
				// Uses string equality: a type of X is checked only when @link is exactly X.
				isChecked = LinkType.Equals(entity.getPropertyValue("@link"));
			}
			return isChecked;
		}

		public override bool CanApply(IActionContext context)
		{
			bool can = false;

			Entity entity = GetRealSubject(context);
			if (entity != null)
			{
				try
				{
					// A veto raised while asking counts as not applicable.
					can = entity.canSetPropertyValue("@link", LinkType);
				}
				catch (VetoException)
				{
				}
			}
			return can;
		}

		public override bool Apply(IActionContext context)
		{
			bool success = false;

			Entity entity = GetRealSubject(context);
			if (entity != null)
			{
				try
				{
					entity.setPropertyValue("@link", LinkType);
					success = true;
				}
				catch (VetoException)
				{
				}
			}

			return success;
		}

		protected string LinkType
		{
			get
			{
				return myType;
			}
		}
	}
}
