/*
 * Creates a message link set to call synchronization. Because isCreateReference always answers
 * false, no reference element is created along with it.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Message link
	/// </summary>
	internal class CreateMessageLinkAction : BaseCreateLinkAction
	{
		public CreateMessageLinkAction(AbstractAction.ActionInitializer initializer) : base(initializer, "Message Link")
		{
		}

		public override bool Apply(IActionContext context)
		{
		    AddElementPropertyToContext(context, "@Synchronization", "call");
		    return base.Apply(context);
		}

		/// <summary>
		/// No reference on sequence diagram objects should be created
		/// </summary>
		protected override bool isCreateReference(Entity origin, Reference parentRef, Reference template)
		{
			return false;
		}
	}
}
