/*
 * Hides diagram elements by saving a hidden flag on the reference of each element selected in the
 * active diagram, then clearing that selection.
 */
using System;

using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.Diagram.Basics.Util;

using Elrevia.Together.InternalAPI.Diagnostics;



namespace Elrevia.Together.Diagram.Basics.Actions

{

	internal class HideAction : BaseDiagramAction

	{

		public HideAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer) : base(initializer)

		{

		}

		

		public override bool CanProcessSeveralSubjects

		{

			get

			{

				return true;

			}

		}

	

		public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)

		{

			bool isOk = false;

			try

			{

				IDiagramDrawing drawing = Elrevia.Together.Diagram.Basics.Diagram.DiagramDrawingManagerAccess.Manager.ActiveDiagram;

				if(drawing != null) 

				{

					// Works from the drawing's own selection, not from the context subjects. With
					// nothing selected, nothing is saved and the selection is left as it is.
					ICollection selectedElements = drawing.DiagramSelection.SelectedDiagramElements; 

					if(selectedElements != null && selectedElements.Count > 0)

					{

						foreach(IDiagramElement elem in selectedElements)

						{

							DesignPropUtil.SaveReferenceHiddenProperty(elem.ElementReference, true);

						}

						drawing.DiagramSelection.clearSelection();

					}						

				}						

			}

			catch(Exception ex)

			{

				// Errors are logged rather than thrown, so an exception partway through the loop
				// leaves the earlier elements hidden and the later ones unchanged.
				GlobalLog.Instance.TraceException("DiagramBasics", this, ex);

			}

			return isOk;

		}

	}

}
