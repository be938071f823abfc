/*
 * Unlinks the messages of an object from the class it instantiates. CanApply needs a subject that
 * is not read-only and for which ActionUtil.GetInstantiatedClass finds a class. Apply passes the
 * entity to ActionUtil.UnlinkMessagesForObject with both flags true.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	public class UnlinkClassAction : BaseDiagramAction
	{
		public UnlinkClassAction(ActionInitializer initializer)
			: base(initializer)
		{
		}
		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			Entity subject = base.GetRealSubject(context);

			if ((subject != null) && !System.Boolean.TrueString.Equals((subject as PropertyMap).getPropertyValue("$ReadOnly")))
			{
				Entity instClass = ActionUtil.GetInstantiatedClass(subject);
				result = instClass != null;
			}

			return result;
		}
		public override bool Apply(IActionContext context)
		{
			// The entity here comes from GetEntity(context.Subject), while CanApply checked
			// GetRealSubject.
			Entity obj = base.GetEntity(context.Subject);

			if (obj != null)
			{
				ActionUtil.UnlinkMessagesForObject(obj, true, true);
			}

			// Returns true even when no entity was found and nothing was unlinked.
			return true;
		}
	}
}
