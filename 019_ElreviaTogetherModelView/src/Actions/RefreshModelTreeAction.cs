/*
 * Rebuilds the model view tree on request. IsApplicable accepts every context and Apply only
 * returns true. The rebuild happens in PostApply, and only when a model view instance exists.
 */
namespace Elrevia.Together.ModelView.Actions
{
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Actions.Utils;
    using Elrevia.Together.OpenAPI3.ModelView;

    internal class RefreshModelTreeAction : AbstractAction
    {
        public RefreshModelTreeAction(AbstractAction.ActionInitializer initializer):
            base(initializer)
        {
        }

        public override bool IsApplicable(IActionContext context)
        {
            return true;
        }

        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            IModelView modelView = ModelViewAccess.GetInstance();
            if (modelView != null)
            {
                modelView.ModelViewTree.Rebuild();
            }
        }

    }
}
