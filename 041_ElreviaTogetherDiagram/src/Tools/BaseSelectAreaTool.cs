/*
 * Selects the top-level diagram elements whose standalone visible rectangle intersects the dragged
 * area and replaces the previous selection with them; overriding getSelectionChecker changes which
 * shapes are kept.
 */
using System.Collections;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;

namespace Elrevia.Together.Diagram.Tools
{
	public class BaseSelectAreaTool : SelectAreaTool
	{
		public BaseSelectAreaTool() : base()
		{
		}

		protected override void PerformActionOnArea(bool toggle) 
		{
			calculateAbsoluteArea();
			IDDrawing dd = DrawingView.CurrentDrawing as IDDrawing;
			ArrayList selectedNodes = new ArrayList();
			foreach (IDElement d in dd.RootDiagramNode.ElementContainer.getDiagramElements()) 
			{
				if (FitArea(d.getVisibleRect(VisibleRequest.STANDALONE))) 
				{
					selectedNodes.Add(d);
				}
			}
			dd.DiagramSelection.clearSelection();
			dd.DiagramSelection.addSelection(selectedNodes, getSelectionChecker());
		}

		protected virtual ApplicableShape getSelectionChecker() 
		{
			return SkipLink.Checker;
		}

		/// <summary>
		/// This tests intersection, not containment, so an element only partly inside the area is
		/// selected.
		/// </summary>
		private bool FitArea(Rectangle drect) 
		{
			return AbsoluteArea.IntersectsWith(drect);
		}
	}
}
