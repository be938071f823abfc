/*
 * Lays out the contents nested inside selected diagram nodes. Both IsApplicable and Apply take the
 * selection of the context diagram and keep only nodes whose element container holds at least one
 * diagram element. Apply then asks the active drawing to lay out the inner substructure of each
 * kept node under a wait cursor.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;



using Elrevia.Together.InternalAPI.Diagnostics;


using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;




using Elrevia.Together.OpenAPI3.Model.Elements;



namespace Elrevia.Together.Diagram.Basics.Actions

{
	/// <summary>
	/// Perform Layout on all selected elements in the diagram
	/// </summary>
	internal class LayoutInnerSubstructureAction : BaseDiagramAction

	{



		public LayoutInnerSubstructureAction(AbstractAction.ActionInitializer initializer) : base(initializer, true)

		{
		}
		
		public override bool IsApplicable(IActionContext context)

		{
			if(!base.IsApplicable(context))

			{

				return false;

			}

			// filterDiagramNodesWithInnerSubstructure always returns a list, possibly empty, so
			// this check does not depend on how many nodes qualify.
			ICollection elemList = elementsToProcess(context.Diagram);

			return (elemList != null);

		}



		public override bool Apply(IActionContext context)

		{
			bool isOk = false;
			try
			{
				IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.ActiveDiagram;

				if(drawing != null) 
				{

					IDiagramView view =	Elrevia.Together.Diagram.Basics.Diagram.DiagramDrawingManagerAccess.Manager.ActiveDiagramView;

					if (view != null)
					{
						view.Cursor = Cursors.WaitCursor;
					}

					// Nodes come from the context diagram's selection, while the layout runs on
					// the active drawing.
					ICollection selectedElements = elementsToProcess(context.Diagram); 
						foreach(IDiagramNode iden in selectedElements)
						{
							drawing.layoutInnerSubstructure(iden);
						}

					if (view != null)
					{
						view.Cursor = Cursors.Default;
					}
				}						

			}
			catch(Exception e)
			{
				GlobalLog.Instance.TraceException("DiagramBasics", this, e);
			}
			return isOk;
		}
		
		private ICollection elementsToProcess(ReferenceCollection diagram)
		{
            IDiagramSelection sel = DiagramManagerAccess.Manager.getDiagram(diagram) as IDiagramSelection;
			return filterDiagramNodesWithInnerSubstructure(sel.SelectedDiagramElements);
		}


		private static ICollection filterDiagramNodesWithInnerSubstructure(ICollection elements)
		{
			ArrayList validElements = new ArrayList();
			if (elements != null)
			{
				foreach (IDiagramElement element in elements) 
				{
					// Example: a selected package node with two nested classes is kept, while a
					// node with an empty container, or any selected link, is left out.
					if (element is IDiagramNode &&
						element.ElementContainer != null &&
						element.ElementContainer.getDiagramElements().Count > 0)
						validElements.Add(element);
				}
			}
			return validElements;
		} 
	}

}
