/*
 * Selects all shapes of a diagram when the action's subject is the diagram collection itself. The
 * selection is made in PostApply, on the drawing found for the real subject, with three shape
 * checkers passed to selectAll. If the real subject is not a ReferenceCollection, or no drawing
 * exists for it, PostApply does nothing.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Selects all elements of the diagram.
   /// </summary>
   internal class SelectAllAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of SelectAllAction.
      /// </summary>
      /// <param name="initializer">The initializer.</param>
      public SelectAllAction(AbstractAction.ActionInitializer initializer)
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

      public override bool IsApplicable(IActionContext context)
      {
         bool result = false;
         if (base.IsApplicable(context))
         {
            // Only a diagram qualifies as the subject. An element on the diagram makes this return
            // false.
            result = context.Subject is ReferenceCollection;
         }

         return result;
      }

      public override void PostApply(IActionContext context)
      {
         // have to be done the post-desing time
         ReferenceCollection refCollection = this.GetRealSubject(context) as ReferenceCollection;
         if (refCollection != null)
         {
            // getDiagram can return null, and then no selection is made.
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.getDiagram(refCollection);
            if (diagram != null)
            {
               // selectAll receives the SkipLink, SkipLinkAsModelElement and
               // SkipReferencedPropertyElement checkers in a new three-element ApplicableShape
               // array on each call.
               diagram.DiagramSelection.selectAll(new ApplicableShape[] { SkipLink.Checker,
                  SkipLinkAsModelElement.Checker, SkipReferencedPropertyElement.Checker });
            }
         }
      }
   }
}
