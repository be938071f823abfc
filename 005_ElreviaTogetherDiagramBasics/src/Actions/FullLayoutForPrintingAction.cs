/*
 * Lays out every element of the active diagram for printing, with a progress indicator and a wait
 * cursor, when the subject is a diagram. It matches the plain full layout except for the flag
 * passed to layout.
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
	internal class FullLayoutForPrintingAction : BaseDiagramAction
	{
		public FullLayoutForPrintingAction(AbstractAction.ActionInitializer initializer) : base(initializer)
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
				// Uses the active diagram rather than the subject; nothing happens when no diagram
				// is active.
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

					// The true flag is the only difference from the plain full layout, which
					// passes false.
					diagramDrawing.layout(true);

					ideProgress.Stop();
					if (activeView != null)
						activeView.Cursor = Cursors.Default;
				}
			}
			catch (Exception e)
			{
				// Any exception, including one thrown by layout, is logged here instead of
				// reaching the caller.
				GlobalLog.Instance.TraceException(
					"DiagramBasics",
					this, e);
			}
			return isOk;
		}
	}
}
