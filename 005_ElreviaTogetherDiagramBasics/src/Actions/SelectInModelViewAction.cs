/*
 * Selects the action's subject in the model view tree and then shows the model explorer. PostApply
 * tries up to three ids in order and stops at the first one the tree accepts. The order is the
 * subject's own id, then the entity id if the subject is a reference, then an attribute found for
 * that entity id.
 */
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Selects the current element in the ModelView.
   /// </summary>
   internal class SelectInModelViewAction : BaseDiagramAction
   {
      public SelectInModelViewAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      public override void PostApply(IActionContext context)
      {
         Element modelElement = context.Subject;

         if (modelElement != null)
         {
            IModelViewTree tree = ModelViewAccess.GetInstance().ModelViewTree;

            int id = modelElement.getUniqueName().getID();
            // SetSelection may not take effect, so IsSelected is checked after each attempt before
            // falling back to the next id.
            tree.Selection.SetSelection(id);

            if (!tree.Selection.IsSelected(id))
            {
               if ((modelElement is Reference))
               {
                  id = ((Reference)modelElement).getEntity().getUniqueName().getID();
                  tree.Selection.SetSelection(id);

                  if (!tree.Selection.IsSelected(id))
                  {
                     // This is the last fallback. If no attribute is found for the entity id, no
                     // further selection is attempted.
                     Element attr = ModelSearchHelper.FindAttributeForLink(id);
                     if (attr != null)
                     {
                        tree.Selection.SetSelection(attr.getUniqueName().getID());
                     }
                  }
               }
            }

            IIdeService ideService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
            /* Story 326025. */
            ideService.ShowModelExplorer(true);
         }
      }
   }
}
