/*
 * Limits Extends Link creation. After the base check, a link between two use cases is refused when
 * existing Extends Links already lead from its destination back to its source. Other kinds and a
 * null destination pass.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers
{
   public class ExtendsLinkCreatePerformer : DMCreateLinkPerformer
   {
      protected override bool CanCreate(Entity parent, String childMetaclass, Entity template, Entity source, Entity destination) {
         if (!base.CanCreate(parent, childMetaclass, template, source, destination)) {
            return false;
         }
         if (destination != null) {
            String sourceMetaclass = source.getUniqueName().getMetaclass();
            String destinationMetaclass = destination.getUniqueName().getMetaclass();
            if ("Use Case".Equals(sourceMetaclass) && "Use Case".Equals(destinationMetaclass)) {
               return !isCycleExtending(source, destination);
            }
         }
         return true;
      }

      /// <summary>
      /// Depth-first walk over the Extends Links among dst's children, following each one to its
      /// destination. E.g. with a link from B to A present, a new link from A to B calls this with
      /// src A and dst B, finds B's link ending at A and returns true.
      /// </summary>
      private bool isCycleExtending(Entity src, Entity dst)  {
         EntityEnumeration ba = dst.childEntities();
         while (ba.hasMoreElements()) {
            Entity childEntity = ba.next();
            if ("Extends Link".Equals(childEntity.getUniqueName().getMetaclass()))  {
               Entity otherEnd = ((Link)childEntity).Destination as Entity;
               if (src==otherEnd) {
                  return true;
               }
               if (isCycleExtending(src, otherEnd)) {
                  return true;
               }
            }
         }
         return false;
      }
   }
}
