/*
 * Creates operations and sets the action's display text from the subject's language: function
 * wording when $language is "vbnet" or "delphi", and method wording otherwise.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.DiagramClass.Actions
{
    public class CreateOperationAction : BaseCreateCodeElementAction
    {
        public CreateOperationAction(AbstractAction.ActionInitializer initializer)
            : base(initializer, "rc:Operation")
        {
        }

        public CreateOperationAction(AbstractAction.ActionInitializer initializer, string regClass)
            : base(initializer, regClass)
		{
		}

        public override IActionUIDescriptor GetUIDescriptor(IActionContext context)
        {
            // The as-cast turns any descriptor that is not an ActionUIDescriptor into null, and
            // that null is what the method returns.
            IActionUIDescriptor actionUIDescriptor = base.GetUIDescriptor(context) as ActionUIDescriptor;

            if (actionUIDescriptor is ActionUIDescriptor)
            {
                // With no subject, the descriptor is returned with its base text unchanged.
                Entity realSubject = base.GetRealSubject(context);
                if (realSubject != null)
                {
                    IResProvider perfResProvider = ResManager.CallerResourceProvider();

                    string language = realSubject.getPropertyValue("$language");
                    // Equals is called on the literals, so a null language does not throw and
                    // falls through to the method text. The text is looked up through the caller's
                    // resource provider.
                    if ("vbnet".Equals(language) ||
                        "delphi".Equals(language))
                    {
                        ((ActionUIDescriptor)actionUIDescriptor).SetUIResourceText(
                            ActionUIResource.ACTION_TEXT,
                            "text_create_function", perfResProvider);
                    }
                    else
                    {
                        ((ActionUIDescriptor)actionUIDescriptor).SetUIResourceText(
                            ActionUIResource.ACTION_TEXT,
                            "text_create_method", perfResProvider);
                    }
                }
            }

            return actionUIDescriptor;

        }
    }
}
