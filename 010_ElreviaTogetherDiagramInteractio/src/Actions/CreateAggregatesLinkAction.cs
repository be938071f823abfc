/*
 * Creates an association link with @link set to aggregation; as a collaboration action, it is
 * enabled only on collaboration or untyped diagrams.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateAggregatesLinkAction.
	/// </summary>
	internal class CreateAggregatesLinkAction : CollaborationDiagramAction
	{
		public CreateAggregatesLinkAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:design:AssociationLink")
		{
		}

		public override bool Apply(IActionContext context)
		{
			// The property is added to the caller's own context before the base creation reads it.
			AddElementPropertyToContext(context, "@link", "aggregation");
			return base.Apply(context);
		}

	}
}
