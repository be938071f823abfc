/*
 * Creates a message link on sequence diagrams marked for nonatomic delivery, using the same call
 * synchronization that the plain message link action sets.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Delivered routing message link action
	/// </summary>
	internal class CreateDeliveredMessageLinkAction : SequenceDiagramAction
	{
		public CreateDeliveredMessageLinkAction(AbstractAction.ActionInitializer initializer) : base(initializer, "Message Link")
		{
		}

		public override bool Apply(IActionContext context)
		{
			AddElementPropertyToContext(context, "@NonatomicDelivery", bool.TrueString);
			AddElementPropertyToContext(context, "@Synchronization", "call");
			return base.Apply(context);
		}
	}
}
