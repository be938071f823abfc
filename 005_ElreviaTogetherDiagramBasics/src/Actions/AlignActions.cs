using System;
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Aligns the selected movable nodes of the diagram to the last selected one, by one of the
   /// ShapeAlignUtil sides, and saves their new locations.
   /// </summary>
   internal class AlignAction : BaseDiagramAction
   {
      private int myAlignType;

      public AlignAction(AbstractAction.ActionInitializer initializer, int alignType)
         : base(initializer, true)
      {
         myAlignType = alignType;
      }

      /// <summary>
      /// Needs at least two selected movable nodes.
      /// </summary>
      public override bool IsApplicable(IActionContext context)
      {
         if (!base.IsApplicable(context))
            return false;
         IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.getDiagram(context.Diagram);
         return diagram != null && nodesToAlign(diagram).Count > 1;
      }

      public override bool Apply(IActionContext context)
      {
         bool result = false;
         try
         {
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.getDiagram(context.Diagram);
            if (diagram != null)
            {
               ArrayList nodes = nodesToAlign(diagram);
               if (nodes.Count > 1)
               {
                  IDiagramElement master = diagram.DiagramSelection.LastSelectedElement;
                  ShapeAlignUtil.alignShapes(nodes.Contains(master) ? master : null, nodes, myAlignType);
                  DesignPropUtil.Save(nodes);
                  result = true;
               }
            }
         }
         catch (Exception exc)
         {
            GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
         }
         return result;
      }

      private static ArrayList nodesToAlign(IDiagramDrawing diagram)
      {
         ArrayList nodes = new ArrayList();
         ICollection selection = diagram.DiagramSelection.SelectedDiagramElements;
         if (selection != null)
         {
            foreach (IDiagramElement element in selection)
            {
               if (element is IDiagramNode && element.Movable)
               {
                  nodes.Add(element);
               }
            }
         }
         return nodes;
      }
   }

   internal class AlignLeftAction : AlignAction
   {
      public AlignLeftAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, ShapeAlignUtil.ALIGN_LEFT) {}
   }

   internal class AlignRightAction : AlignAction
   {
      public AlignRightAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, ShapeAlignUtil.ALIGN_RIGHT) {}
   }

   internal class AlignTopAction : AlignAction
   {
      public AlignTopAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, ShapeAlignUtil.ALIGN_TOP) {}
   }

   internal class AlignBottomAction : AlignAction
   {
      public AlignBottomAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, ShapeAlignUtil.ALIGN_BOTTOM) {}
   }

   internal class AlignCenterXAction : AlignAction
   {
      public AlignCenterXAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, ShapeAlignUtil.ALIGN_CENTER_X) {}
   }

   internal class AlignCenterYAction : AlignAction
   {
      public AlignCenterYAction(AbstractAction.ActionInitializer initializer)
         : base(initializer, ShapeAlignUtil.ALIGN_CENTER_Y) {}
   }
}
