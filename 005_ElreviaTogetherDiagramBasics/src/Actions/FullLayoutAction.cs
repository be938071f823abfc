/*
 * Lays out every element of the active diagram while showing a progress indicator and a wait
 * cursor; the action is offered only when the subject is a diagram.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Actions
{
	/// <summary>
	/// Perform Layout on all elements in the diagram
	/// </summary>
	internal class FullLayoutAction : BaseDiagramAction
	{
		public FullLayoutAction(AbstractAction.ActionInitializer initializer) : base(initializer)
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

		public override bool Apply(IActionContext context)
		{
			bool isOk = false;
			try
			{
				// The layout targets the active diagram, not the context subject; when no diagram
				// is active, nothing happens.
				IDiagramDrawing diagramDrawing =
					DiagramDrawingManagerAccess.Manager.ActiveDiagram;

				if (diagramDrawing != null)
				{
					IIdeProgress ideProgress =
						IdeCoreAccess.IdeProgressIndicator.Start(false, 1, null);
					ideProgress.Label =
						ResourcesAccess.ResManager.CoreResourceProvider().
							GetString("PI.Layout");

					IDiagramView activeView =
						DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
					if (activeView != null)
						activeView.Cursor = Cursors.WaitCursor;

					// Passes false, where the printing variant passes true; the rest of the method
					// is the same in both.
					diagramDrawing.layout(false);

					ideProgress.Stop();
					if (activeView != null)
						activeView.Cursor = Cursors.Default;
				}
			}
			catch (Exception e)
			{
				// Exceptions from setting up or running the layout are logged and not rethrown.
				GlobalLog.Instance.TraceException(
					"DiagramBasics",
					this, e);
			}
			return isOk;
		}
	}
}
