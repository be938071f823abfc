
/*
 * Fits the active diagram view to its window when the subject is a diagram; Apply is not
 * overridden, and the work is done in PostApply.
 */
using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.OpenAPI3.Actions;

using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.OpenAPI3.Model.Elements;



namespace Elrevia.Together.Diagram.Basics.Actions

{
	internal class FitInWindowAction : BaseDiagramAction

	{

		public FitInWindowAction(AbstractAction.ActionInitializer initializer) : base(initializer)

		{

		}



		public override bool IsApplicable(IActionContext objContext)

		{

			bool isOk = false;

			if (base.IsApplicable(objContext))

			{

				isOk = (objContext.Subject is ReferenceCollection);

			}

			return isOk;

		}



		public override void PostApply(IActionContext context)

		{

			// Acts on whichever diagram view is active rather than on the subject, and does
			// nothing when no view is open.
			IDiagramView view = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;



			if(view != null)

			{

				view.fitInWindow();

			}

		}

	}

}
