/*
 * Resets the active diagram view to its actual size through setActualSize. The action is offered
 * only when the subject is a diagram collection.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Brings back the original size of the diagram (no zoom value).
   /// </summary>
   internal class SetActualSizeAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of SetActualSizeAction.
      /// </summary>
      /// <param name="initializer">The initializer.</param>
      public SetActualSizeAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      public override bool IsApplicable(IActionContext objContext)
      {
         bool result = false;
         if (base.IsApplicable(objContext))
         {
            // The subject must be the diagram itself, a ReferenceCollection.
            result = objContext.Subject is ReferenceCollection;
         }

         return result;
      }

      public override bool Apply(IActionContext context)
      {
         bool result = false;

         // Acts on the view the drawing manager reports as active, not on a view looked up from
         // the context's diagram.
         IDiagramView view = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;
         if (view != null)
         {
            view.setActualSize();
         }

         // result is never set, so Apply returns false. With no active view, Apply does nothing.
         return result;
      }
   }
}
