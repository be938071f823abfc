using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Unbinds a message from its operation and clears its operation text: a template naming an
	/// operation of the receiver's class would be bound again when read (MessagePropertyPerformer).
	/// </summary>
	public class UnlinkOperationAction : BaseDiagramAction
	{
		public UnlinkOperationAction(ActionInitializer initializer)
			: base(initializer)
		{
		}

		public override bool CanApply(IActionContext context)
		{
			Entity link = base.GetRealSubject(context);
			return link != null && !System.Boolean.TrueString.Equals(link.getPropertyValue("$ReadOnly"))
				&& ActionUtil.FindBindedOperation(link) != null;
		}

		public override bool Apply(IActionContext context)
		{
			Entity link = base.GetRealSubject(context);
			if (link != null)
			{
				// A null value drops the dependency link to the operation (MessagePropertyPerformer).
				try
				{
					link.setPropertyValue("@Operation", null);
				}
				catch (VetoException)
				{
				}
			}
			return true;
		}
	}
}
