/*
 * Offers module creation only inside projects whose $language is vbnet, on top of the base
 * applicability check.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateModuleAction.
	/// </summary>
	internal class CreateModuleAction : BaseObjectCreateAction
	{
		public CreateModuleAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:Module")
		{
		}

		public override bool IsApplicable(IActionContext context)
		{
			bool rs = false;
			// When the base check fails or the subject has no parent project, the action is not
			// applicable.
			if (base.IsApplicable(context))
			{
				Entity subject = GetRealSubject(context);
				Entity prj = ModelSearchHelper.FindParentByMetaclass(subject, "Project");
				if (prj != null)
				{
					string language = ((PropertyMap) prj).getPropertyValue("$language");
					rs = (language == "vbnet");
				}
			}
			return rs;
		}
	}
}
