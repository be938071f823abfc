/*
 * Re-routes the links attached to the selected elements. IsApplicable checks the subject against
 * the active diagram: it must be a diagram element that is not a link and is movable. Apply gets
 * the diagram from the context and walks each subject with collectLinks, gathering link ids into
 * one set. It then passes that set to routeLinks in a single call. Exceptions are logged and make
 * Apply return false.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Re-positions the selected links of the diagram.
   /// </summary>
   internal class RouteSelLinksAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of RouteSelLinksAction.
      /// </summary>
      /// <param name="initializer">The initializer.</param>
      public RouteSelLinksAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      public override bool IsApplicable(IActionContext context)
      {
         if (base.IsApplicable(context))
         {
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            // Looks up the subject by its model id. An element that is not on the active diagram
            // gives null, and the action is not offered.
            IDiagramElement de = diagram.getDiagramElement(context.Subject.getUniqueName().getID());
            if (de != null)
            {
               if (!DEUtil.IsLink(context.Subject as Reference))
               {
                  if (de.Movable)
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      public override bool Apply(IActionContext context)
      {
         bool result = false;

         try
         {
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.getDiagram(context.Diagram);
            // story 360342: when selecting Route selected links for model elements in the browser 
            // sometimes nothing happens and sometimes a NullPointerException is thrown.
            if (diagram == null)
            {
               return false;
            }
            // A set is used so that a link reached from both of its ends is routed once, for
            // example a link between two selected nodes.
            Hashset elemsToRoute = new Hashset();

            IElementEnumerator enumer = context.GetSubjects();
            while (enumer.MoveNext())
            {
               // Each subject is cast to Reference. Any other type throws here, and the catch
               // below logs it.
               Reference elem = (Reference)enumer.CurrentElement;
               this.collectLinks(elem, elemsToRoute);
            }

            // Skips routing when no links were found, but Apply still returns true.
            if (elemsToRoute.Count > 0)
            {
               diagram.routeLinks(elemsToRoute);
            }

            result = true;
         }
         catch (Exception exc)
         {
            GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
         }

         return result;
      }

      /// <summary>
      /// Adds link ids to links recursively. A link contributes only its own id, and its children
      /// are not visited. Any other reference contributes the ids of the links that list it as a
      /// participant in its reference collection, and then each child reference is handled the same
      /// way. Example: a node with one child reference adds its own links first, then the child's
      /// links.
      /// </summary>
      private void collectLinks(Reference elem, Hashset links)
      {
         if (LinkHelper.IsLink(elem))
         {
            links.Add(elem.getUniqueName().getID());
            return;
         }

         IIdEnumerator idEnumer = elem.getReferenceCollection().getLinkReferencesByParticipant(elem.getUniqueName().getID());
         while (idEnumer.MoveNext())
         {
            links.Add(idEnumer.CurrentId);
         }

         ReferenceEnumeration enumer = elem.references();
         while (enumer.hasMoreElements())
         {
            Reference child = enumer.next();
            this.collectLinks(child, links);
         }
      }
   }
}
