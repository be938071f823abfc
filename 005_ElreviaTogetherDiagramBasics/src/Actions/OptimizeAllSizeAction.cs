/*
 * Optimizes the size of every shape in the active diagram under a wait cursor; the action is
 * offered only when the subject is a diagram.
 */
using System;

using System.Windows.Forms;



using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.OpenAPI3.Actions;

using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.OpenAPI3.Model.Elements;



namespace Elrevia.Together.Diagram.Basics.Actions

{
	/// <summary>
	/// Optimizes the sizes of all shapes in the diagram
	/// </summary>
	internal class OptimizeAllSizeAction : BaseDiagramAction

	{

		public OptimizeAllSizeAction(AbstractAction.ActionInitializer initializer) : base(initializer)

		{

		}

		

		public override bool IsApplicable(IActionContext objContext)

		{

			// it can be applied only on a diagram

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

				// Uses the active diagram, not the subject; without one, nothing happens.
				IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.ActiveDiagram;

			

				if(drawing != null) 

				{

					IDiagramView view =	DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
					if (view != null)
						view.Cursor = Cursors.WaitCursor;
					// The wait cursor is set before this call and restored after it only when a
					// view is active.
					drawing.optimizeAllShapeSizes();
					if (view != null)
						view.Cursor = Cursors.Default;
				}		

			}

			catch(Exception e)

			{

				// Any exception is logged and not rethrown.
				GlobalLog.Instance.TraceException("DiagramBasics", this, e);

			}

			return isOk;

		}

	}

}
