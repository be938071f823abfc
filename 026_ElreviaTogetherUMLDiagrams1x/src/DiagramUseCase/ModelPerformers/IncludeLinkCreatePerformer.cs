/*
 * Limits Includes Link creation the same way. Past the base check, a use case to use case link is
 * refused if following existing Includes Links from the destination reaches the source; otherwise
 * creation is allowed.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers
{
   public class IncludeLinkCreatePerformer : DMCreateLinkPerformer
   {
      protected override bool CanCreate(Entity parent, String childMetaclass, Entity template, Entity source, Entity destination) {
         if (!base.CanCreate(parent, childMetaclass, template, source, destination)) {
            return false;
         }
         if (destination != null) {
            String sourceMetaclass = source.getUniqueName().getMetaclass();
            String destinationMetaclass = destination.getUniqueName().getMetaclass();
            if ("Use Case".Equals(sourceMetaclass) && "Use Case".Equals(destinationMetaclass)) {
               return !isCycleIncluding(source, destination);
            }
         }
         return true;
      }

      /// <summary>
      /// Recursive depth-first search through the Includes Links owned by dst. E.g. with links B to
      /// C and C to A, adding A to B walks B, then C, meets A and returns true, so no loop of A, B
      /// and C forms.
      /// </summary>
      private bool isCycleIncluding(Entity src, Entity dst)  {
         EntityEnumeration ba = dst.childEntities();
         while (ba.hasMoreElements()) {
            Entity childEntity = ba.next();
            if ("Includes Link".Equals(childEntity.getUniqueName().getMetaclass()))  {
               Entity otherEnd = ((Link)childEntity).Destination as Entity;
               if (src==otherEnd) {
                  return true;
               }
               if (isCycleIncluding(src, otherEnd)) {
                  return true;
               }
            }
         }
         return false;
      }
   }
}
