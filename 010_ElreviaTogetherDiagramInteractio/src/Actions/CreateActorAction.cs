/*
 * Creates an interaction object carrying the actor stereotype, reusing the object-creation steps
 * of CreateInteractionObjectAction.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using static Elrevia.Together.OpenAPI3.Actions.ActionsAccess;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateActorAction.
	/// </summary>
	internal class CreateActorAction : CreateInteractionObjectAction
	{
		public CreateActorAction(AbstractAction.ActionInitializer initializer):this(initializer, null)
		{
		}

        public CreateActorAction(AbstractAction.ActionInitializer initializer, string linkActionId) : base(initializer, linkActionId)
		{
		}

		public override bool Apply(IActionContext context)
		{
			// The stereotype goes into a context built by ContextCreator from the given one, and
			// that context is what the base class receives.
			IActionContext ctx = ContextCreator.CreateContext(context);
			AddElementPropertyToContext(ctx, "@stereotype", "actor");
			return base.Apply(ctx);
		}
	}
}
