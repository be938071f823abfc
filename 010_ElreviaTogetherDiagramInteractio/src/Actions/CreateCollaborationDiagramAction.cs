/*
 * Creates a diagram by setting its @ViewType to Collaboration before the base creation runs; that
 * value is what CollaborationDiagramAction checks when enabling its link actions.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateCollaborationDiagramAction.
	/// </summary>
	internal class CreateCollaborationDiagramAction : BaseCreateDiagramAction
	{
		public CreateCollaborationDiagramAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:Collaboration Diagram")
		{
		}

		public override bool Apply(IActionContext context)
		{
			AddElementPropertyToContext(context, "@ViewType", "Collaboration");
			return base.Apply(context);
		}
	}
}
