/*
 * Shows the destination of a link on a diagram. Each method resolves the subject to its entity and
 * casts it to Link. IsApplicable needs only a link, while CanApply also needs a non-null
 * destination. Apply does nothing, and PostApply checks both conditions again before asking the
 * diagram manager to show the destination, with true as the second argument.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelView.Actions
{
    internal class ShowOnDiagramDestinationAction : AbstractAction
    {
        public ShowOnDiagramDestinationAction(AbstractAction.ActionInitializer initializer)
          : base(initializer)
        {
        }

        public override bool IsApplicable(IActionContext context)
        {
            Link entity = ModelSearchHelper.GetEntity(context.Subject) as Link;
            return entity != null;
        }

        public override bool CanApply(IActionContext context)
        {
            Link entity = ModelSearchHelper.GetEntity(context.Subject) as Link;
            return entity != null && entity.Destination != null;
        }

        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            Link entity = ModelSearchHelper.GetEntity(context.Subject) as Link;
            if (entity != null && entity.Destination != null)
            {
                DiagramManagerAccess.Manager.showElementOnDiagram(entity.Destination, true);
            }
        }
    }
}
