/*
 * Creates a struct element under the parent found from the real subject. The action is offered
 * only when that parent's "$language" property is not "vbnet". After the base creation, if the new
 * element itself reports "vbnet", an attribute child is added to it. A veto from that extra step
 * is ignored.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class ObjectCreateStructAction : BaseObjectCreateAction
	{
		public ObjectCreateStructAction(ActionInitializer initializer)
			: base(initializer, "rc:Struct")
		{
		}
		public override bool IsApplicable(IActionContext context)
		{
			bool result = false;

			if (base.IsApplicable(context))
			{
				Entity subject = base.GetRealSubject(context);
				Entity parent = BaseObjectCreateAction.GetParentForCreate(subject);

				if (parent != null)
				{
					// A missing language value is not equal to "vbnet", so the action is still
					// offered.
					string language = (parent as PropertyMap).getPropertyValue("$language");
					result = language != "vbnet";
				}
			}

			return result;
		}
		public override bool Apply(IActionContext context)
		{
			bool result = base.Apply(context);

			try
			{
				if ((this.CreatedEntity != null)
					&& (((PropertyMap)this.CreatedEntity).getPropertyValue("$language") == "vbnet"))
				{
					((Container)this.CreatedEntity).createChildEntity("rc:Attribute", null);
				}
			}
			catch (VetoException)
			{
			}

			// This is the base creation result; the attribute step never changes it.
			return result;
		}
	}
}
