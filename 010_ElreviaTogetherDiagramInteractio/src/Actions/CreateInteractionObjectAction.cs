/*
 * Creates an Object node for interaction diagrams. Apply points the $subject parameter at the
 * interaction container of the current diagram, so the model element is created there.
 * ResolveParentReference then places the view on the interaction diagram linked to the subject.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using static Elrevia.Together.OpenAPI3.Actions.ActionsAccess;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class CreateInteractionObjectAction : BaseCreateNodeAction
	{
		public CreateInteractionObjectAction(AbstractAction.ActionInitializer initializer) : this(initializer, null)
		{
		}

		public CreateInteractionObjectAction(AbstractAction.ActionInitializer initializer, string linkActionId) : base(initializer, "Object", null, linkActionId)
		{
		}

		public override bool Apply(IActionContext context)
		{
			// The context subject is treated as the diagram, and its interaction container
			// replaces the $subject parameter before the base class uses it.
			ReferenceCollection diagram = ModelSearchHelper.GetEntity(context.Subject) as ReferenceCollection;
			Entity az = InteractionModelUtil.GetInteractionContainer(diagram);
			ContextCreator.AddContextParameter(context, "$subject", az);
			return base.Apply(context);
		}

		/// <summary>
		/// The skipLocation flag is left untouched; only the parent reference is resolved here.
		/// </summary>
		protected override Reference ResolveParentReference(IActionContext context, ref bool skipLocation)
		{
			Entity owner = ModelSearchHelper.GetEntity(context.Subject);
			ReferenceCollection parentInteractionDiagram = InteractionModelUtil.FindLinkedInteractionDiagram(owner);
			return parentInteractionDiagram;
		}
	}
}
