/*
 * Lays out the selected top-level nodes of a diagram with the drawing's partialLayout call.
 * IsApplicable and Apply both build the node list with elementsToProcess, which reads the
 * diagram's current selection and passes it through filterDiagramNodes. The action is offered only
 * for two or more such nodes, but Apply itself runs for one or more. Apply shows a wait cursor on
 * the active view while the layout runs, and it logs exceptions instead of throwing them.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Layouts the top level nodes of the active diagram.
   /// </summary>
   internal class PartialLayoutAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates the action from the initializer.
      /// </summary>
      /// <param name="initializer">the initializer.</param>
      public PartialLayoutAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, true)
      {
      }
      public override bool IsApplicable(IActionContext context)
      {
         if (!base.IsApplicable(context))
            return false;
         // The selection is read again on every call, so the answer follows the current selection.
         // For example, one selected node plus one selected link filters down to a count of 1, and
         // the method returns false.
         ICollection items = this.elementsToProcess(context.Diagram);
         return items != null && items.Count > 1;
      }
      public override bool Apply(IActionContext context)
      {
         // result is never assigned after this line, so Apply returns false on every path, even
         // after a layout.
         bool result = false;
         try
         {
            IDiagramDrawing diagramDrawing = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            if (diagramDrawing != null)
            {
               IDiagramView diagramView = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
               if (diagramView != null)
               {
                  diagramView.Cursor = Cursors.WaitCursor;
               }

               ICollection selection = this.elementsToProcess(context.Diagram);
               // Skips partialLayout when the filtered list is null (no diagram in the context) or
               // empty.
               if (selection != null && selection.Count > 0)
               {
                  diagramDrawing.partialLayout(selection);
               }

               if (diagramView != null)
               {
                  diagramView.Cursor = Cursors.Default;
               }
            }
         }
         catch (Exception exc)
         {
            GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
         }

         return result;
      }
      private ICollection elementsToProcess(ReferenceCollection diagram)
      {
         if (diagram == null)
            return null;

         // Looks up the diagram object for the model collection and reads its selected elements
         // through the IDiagramSelection interface.
         IDiagramSelection diagramSelection = DiagramManagerAccess.Manager.getDiagram(diagram) as IDiagramSelection;
         return filterDiagramNodes(diagramSelection.SelectedDiagramElements);
      }
      private static ICollection filterDiagramNodes(ICollection elements)
      {
         if (elements == null)
            return null;

         ArrayList result = new ArrayList();
         foreach (IDiagramElement element in elements)
         {
            IDiagramNode node = element as IDiagramNode;
            // Keeps only IDiagramNode entries whose Parent is set and whose Parent.Parent is null.
            // Links and other non-node elements are dropped. A non-null input always gives a new
            // list, which may be empty.
            if (node != null && node.Parent.Parent == null)
            {
               result.Add(element);
            }
         }
         return result;
      }
   }
}
