/*
 * Zooms out on a diagram. The action is offered only when the base class accepts the context and
 * the subject is a ReferenceCollection. PostApply, however, acts on whichever diagram view is
 * active rather than on the subject, and does nothing when no view is active.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Actions
{
	class ZoomOutAction	: BaseDiagramAction
	{
		public ZoomOutAction(ActionInitializer initializer) : base(initializer)	{}

		//BaseDiagramAction overrides
		#region BaseDiagramAction overrides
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
			IDiagramView view = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
			if(view != null)
			{
				view.zoomOut();
			}
		}
		#endregion BaseDiagramAction overrides
	}
}
