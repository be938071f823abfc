using System;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Optimizes the size of the selected diagram elements.
   /// </summary>
   internal class OptimizeSelectedSizeAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of OptimizeSelectedSizeAction.
      /// </summary>
      /// <param name="initializer">The initializer.</param>
      public OptimizeSelectedSizeAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      /// <summary>
      /// Always returns <b>true</b>.
      /// </summary>
      public override bool CanProcessSeveralSubjects
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Determines whether this action is applicable in the specified context.
      /// @param context the action context.
      /// @return <b>true</b> if the action is applicable in the context or <b>false</b> otherwise.
      /// </summary>
      /// <param name="context">the action context.</param>
      /// <returns><b>true</b> if the action is applicable in the context or <b>false</b> otherwise.</returns>
      public override bool IsApplicable(IActionContext context)
      {
         // The subject is looked up on the active diagram by its ID; only a diagram element that
         // reports itself resizable enables the action.
         if (base.IsApplicable(context))
         {
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            IDiagramElement de = diagram.getDiagramElement(context.Subject.getUniqueName().getID());
            if (de != null && de.Resizable)
            {
               return true;
            }
         }
         return false;

      }

      /// <summary>
      /// Performs the action in the context.
      /// @param context the action context.
      /// @return <b>true</b> if the action performed the user-oriented operation or <b>false</b> 
      /// if the action just finished without any user-oriented operation.
      /// </summary>
      /// <param name="context">the action context.</param>
      /// <returns><b>true</b> if the action performed the user-oriented operation or <b>false</b> 
      /// if the action just finished without any user-oriented operation.</returns>
      public override bool Apply(IActionContext context)
      {
         // Stays false, so the action never reports a user-oriented operation even after shapes
         // are resized.
         bool result = false;

         try
         {
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            if (diagram != null)
            {
               IDiagramView view = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
               if (view != null)
               {
                  view.Cursor = Cursors.WaitCursor;
               }

               // Clearing "$briefView" on each selected node comes before the resize, so the new
               // sizes are computed with that property unset.
               foreach (object selected in diagram.DiagramSelection.SelectedDiagramElements)
               {
                  IDiagramNode de = selected as IDiagramNode;
                  if (de != null)
                  {
                     de.ElementReference.setPropertyValue("$briefView", (string)null);
                  }
               }
               diagram.optimizeSelectedShapeSizes();

               // Restoring the cursor sits inside the try, so an exception from the resize is
               // logged and the wait cursor stays on.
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

         return result;
      }
   }
}
