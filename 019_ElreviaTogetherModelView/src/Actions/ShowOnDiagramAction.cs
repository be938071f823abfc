/*
 * Adapts the inherited dynamic show-on-diagram action for the model view, passing true as the base
 * constructor's second argument. Each override changes only the single-action case, giving it the
 * core-resource caption, priority 5 and the "$source_navigation" group. When several actions are
 * shown, caption, priority and group all come from the base class.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.ModelView.Actions
{
    internal class ShowOnDiagramAction : ShowOnDiagramDynamicAction
    {
        public ShowOnDiagramAction(AbstractAction.ActionInitializer initializer)
          : base(initializer, true)
        {
        }

        protected override string getDynamicActionCaption(Reference reference, IActionContext context, bool isSingleAction)
        {
            if (isSingleAction)
            {
                return ResourcesAccess.ResManager.CoreResourceProvider().GetString("mv_menu_text_show_element_on_diagram");
            }
            return base.getDynamicActionCaption(reference, context, isSingleAction);
        }

        protected override int getDynamicActionPriority(IActionContext context, bool isSingleAction)
        {
            if (isSingleAction)
            {
                return 5;
            }
            return base.getDynamicActionPriority(context, isSingleAction);
        }

        protected override string getDynamicActionsGroup(IActionContext context, bool isSingleAction)
        {
            if (isSingleAction)
            {
                // The same group string the provider passes when it creates
                // "show_element_on_diagram_group".
                return "$source_navigation";
            }
            return base.getDynamicActionsGroup(context, isSingleAction);
        }
    }
}
