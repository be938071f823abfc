/*
 * Re-routes the links of the active diagram with one routeLinks call. The action is offered only
 * when its subject is a diagram collection. Apply shows a wait cursor on the active view during
 * routing and logs exceptions instead of throwing them.
 */
using System;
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
   /// Re-positions the links of the diagram.
   /// </summary>
   internal class RouteAllLinksAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates the action from the initializer.
      /// </summary>
      /// <param name="initializer">the initializer.</param>
      public RouteAllLinksAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      public override bool IsApplicable(IActionContext objContext)
      {
         bool result = false;
         if (base.IsApplicable(objContext))
         {
            // The subject must be the diagram model itself, a ReferenceCollection, and not an
            // element placed on it.
            result = objContext.Subject is ReferenceCollection;
         }

         return result;
      }

      public override bool Apply(IActionContext context)
      {
         bool result = false;

         try
         {
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            if (diagram != null)
            {
               // Processes pending window messages, such as repaints, before the blocking routing
               // call starts.
               System.Windows.Forms.Application.DoEvents();
               IDiagramView view = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
               if (view != null)
               {
                  view.Cursor = Cursors.WaitCursor;
               }

               // Passes null here, where RouteSelLinksAction passes a set of link ids to the same
               // method.
               diagram.routeLinks(null);

               if (view != null)
               {
                  view.Cursor = Cursors.Default;
               }
            }
         }
         catch (Exception exc)
         {
            GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
         }

         // result is never set, so false is returned even after routing.
         return result;
      }
   }
}
