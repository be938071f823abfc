/*
 * Creates lifelines whose model owner is the interaction behind the current diagram rather than
 * the clicked subject. CanApply tests the base rules against a child context whose $subject is
 * that interaction, which leaves the caller's context as it was. Apply instead overwrites $subject
 * in the real context and adds a generated connectable element name before it delegates.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	internal class CreateLifelineAction : BaseCreateNodeAction
	{
		public CreateLifelineAction(ActionInitializer initializer)
			: this(initializer, null)
		{
		}

		public CreateLifelineAction(ActionInitializer initializer, string linkActionId)
			: base(initializer, "SD20_Lifeline", null, linkActionId)
		{
		}

		public override bool CanApply(IActionContext context)
		{
			Reference interactionRef = InteractionModelHelper.GetInteractionReference(context.Diagram);
			IActionContext subContext = ActionsAccess.ContextCreator.CreateContext(context);
			ActionsAccess.ContextCreator.AddContextParameter(subContext, "$subject", interactionRef);

			return base.CanApply(subContext);
		}

		public override bool Apply(IActionContext context)
		{
			Reference interactionRef = InteractionModelHelper.GetInteractionReference(context.Diagram);

			ActionsAccess.ContextCreator.AddContextParameter(context, "$subject", interactionRef);
			AddElementPropertyToContext(context, "connectableElementName", getAvailableConnectableName(interactionRef.getEntity()));

			return base.Apply(context);
		}

		private string getAvailableConnectableName(Entity interaction)
		{
			// A generator is built on each call for the given interaction, and its name is
			// returned.
			return new ConnectableElementNameGenerator(interaction).getName();
		}
	}
}
