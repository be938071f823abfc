/*
 * Removes the sub-selected bend points of a link on a diagram. IsApplicable finds the drawn link
 * for the subject in the diagram's drawing and requires at least one sub-selected point index.
 * Apply rebuilds the link's point list without those indices and sets it back on the link shape,
 * always keeping both end points.
 */
using System;

using System.Collections;

using Elrevia.Together.OpenAPI3.Actions;

using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Actions

{

	/// <summary>

	/// Deletes the sub-selected points of the selected link.

	/// The first and the last points of the link are always kept.

	/// </summary>

	public class DeleteLinkPointAction : BaseDiagramAction

	{

		public DeleteLinkPointAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer) : base(initializer)

		{

		}



		public override bool IsApplicable(IActionContext context)

		{

			bool isOk = false;

			if (base.IsApplicable(context) && context.SubjectCount > 0)

			{

				// Only the first subject is examined, even when SubjectCount is larger.
				Element insubj = context.Subject;



				if (insubj.getMetaInfo().TheMetaCategory == 

					"Category_Link")

				{

					ReferenceCollection diag = context.Diagram;

					IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.getDiagram(diag);

					// The drawn link is looked up by the model element's ID; if none is found, the
					// action stays unavailable.
					IDiagramLink diagramLink = (IDiagramLink) drawing.getDiagramElement(insubj.getUniqueName().getID());

                    if(diagramLink!= null){

                        isOk = diagramLink.SubSelectedPointIndices.Count > 0;
                    }

				}

			}

			return isOk;

		}

		

		public override bool CanApply(IActionContext context)

		{

			bool isOk = true;

			return isOk;

		}

		

		public override bool Apply(IActionContext context)

		{

			Element insubj = context.Subject;

			ReferenceCollection diag = context.Diagram;

			IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.getDiagram(diag);

			IDiagramLink diagramLink = (IDiagramLink) drawing.getDiagramElement(insubj.getUniqueName().getID());



			// Example: with five points at indices 0 to 4 and indices 2 and 4 sub-selected, points
			// 0, 1 and 3 are kept, plus point 4, because the first and last points are added
			// outside the filtered loop.
			ArrayList indexList = new ArrayList(diagramLink.SubSelectedPointIndices);

			ArrayList points = new ArrayList();

			points.Add(diagramLink.LinkShape.getPointAt(0));

			for (int i = 1; i< diagramLink.LinkShape.PointCount - 1; i++)

			{

				if(!indexList.Contains(i))

				{

					points.Add(diagramLink.LinkShape.getPointAt(i));

				}

			}

			points.Add(diagramLink.LinkShape.getPointAt(diagramLink.LinkShape.PointCount-1));

			diagramLink.LinkShape.setPoints(points);



			return true;

		}

	}

}
