/*
 * Makes event creation unavailable when the parent element's $language property is "delphi", and
 * otherwise follows the base rules.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Actions
{
    public class AddEventAction : BaseCreateCodeElementAction
    {
        public AddEventAction(AbstractAction.ActionInitializer initializer, string sMetaclass)
            : base(initializer, sMetaclass)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            if (!base.CanApply(context))
            {
                return false;
            }

            Entity object_class = GetRealParent(context);

            // Any other value, including a missing language, allows the action.
            return object_class.getPropertyValue("$language") != "delphi";
        }
    }
}
