using System;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Allows you to show only a range of related nodes of a node or to show all nodes 
   /// in a diagram.
   /// </summary>
   internal class ShowHideAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of ShowHideAction.
      /// </summary>
      /// <param name="initializer">The initializer.</param>
      public ShowHideAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      /// <summary>
      /// Determines whether this action is applicable in the specified context.
      /// @param context the action context.
      /// @return <b>true</b> if the action is applicable in the context or <b>false</b> otherwise.
      /// </summary>
      /// <param name="objContext">the action context.</param>
      /// <returns><b>true</b> if the action is applicable in the context or <b>false</b> otherwise.</returns>
      public override bool IsApplicable(IActionContext objContext)
      {
         bool result = false;
         if (base.IsApplicable(objContext))
         {
            Reference r = objContext.Subject as Reference;
            if (r != null)
            {
               // A diagram always qualifies; any other reference qualifies only when it has child
               // references.
               result = r is ReferenceCollection;
               if (!result)
               {
                  ReferenceEnumeration enumer = r.references();
                  result = enumer.hasMoreElements();
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Determines whether this action is able to perform in the specified context.
      /// This method is invoked usually to decide the enabled state of the action
      /// when the action can be selected by the user.
      /// 
      /// By default this method returns <b>true</b> if <see cref="IsApplicable"/>.
      /// Subclasses can overwrite this method to provide a specific functionality.
      /// @param context the action context.
      /// @return <b>true</b> if the action can perform or <b>false</b> otherwise.
      /// </summary>
      /// <param name="objContext">the action context.</param>
      /// <returns><b>true</b> if the action can perform or <b>false</b> otherwise.</returns>
      public override bool CanApply(IActionContext objContext)
      {
         bool result = false;
         if (base.CanApply(objContext))
         {
            Reference r = objContext.Subject as Reference;
            if (r != null)
            {
               // Enabled only when the subject has children; unlike IsApplicable, a diagram
               // without children is disabled.
               ReferenceEnumeration enumer = r.references();
               result = enumer.hasMoreElements();
            }
         }
         return result;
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
         bool result = false;
         try
         {
            ReferenceCollection diagram = context.Diagram;
            if (diagram != null)
            {
               IDiagramDrawing diagramDrawing =
                  DiagramDrawingManagerAccess.Manager.getDiagram(diagram);
               if (diagramDrawing != null)
               {
                  ShowHideDialog dialog =
                     new ShowHideDialog(diagramDrawing, context.Subject as Reference);
                  // Hiding is saved before unhiding, so an element found in both lists ends up
                  // visible.
                  if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                  {
                     foreach (Reference reference in dialog.ToHideElements)
                     {
                        DesignPropUtil.SaveReferenceHiddenProperty(reference, true);
                     }
                     foreach (Reference reference in dialog.ToUnhideElements)
                     {
                        DesignPropUtil.SaveReferenceHiddenProperty(reference, false);
                     }

                     // The dialog is disposed only on OK; a cancelled dialog is left for the
                     // garbage collector.
                     dialog.Dispose();
                  }
               }
            }
         }
         catch (Exception exc)
         {
            GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
         }

         // Always false, even after hidden flags are saved.
         return result;
      }
   }
}
