/*
 * Rebuilds the drawing of a diagram chosen as the subject. IsApplicable admits only
 * ReferenceCollection subjects that the base class also accepts. PostApply looks up the open
 * drawing for that collection and rebuilds it, and does nothing if no drawing is found.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Actions
{
	class UpdateDiagramAction : BaseDiagramAction
	{
		public UpdateDiagramAction(ActionInitializer initializer) : base(initializer)	{}

		// BaseDiagramAction overrides
		public override bool IsApplicable(IActionContext objContext)
		{
			bool state = false;
			if(base.IsApplicable(objContext))
			{
				state = (objContext.Subject is ReferenceCollection);
			}
			return state;
		}

		public override void PostApply(IActionContext context)
		{
			ReferenceCollection diagEntity = context.Subject as ReferenceCollection;
			if(diagEntity != null)
			{
				IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.getDiagram(diagEntity);
				if(diagram != null)
				{
					DiagramDrawingManagerAccess.Manager.rebuildDiagram(diagram);
				}
			}
		}
	}
}
