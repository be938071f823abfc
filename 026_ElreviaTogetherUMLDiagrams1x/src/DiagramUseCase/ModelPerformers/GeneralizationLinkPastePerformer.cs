/*
 * Allows a generalization link to be moved by paste only when the base check passes, its
 * destination is an Actor or Use Case, and the target container is that same kind. E.g. a link to
 * a Use Case may move only into a Use Case.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers
{
   class GeneralizationLinkPastePerformer : DMPasteLinkPerformer
   {
      protected override bool CanMove(Element element, Entity container, Entity template) {
         bool ret = false;
         if (base.CanMove(element, container, template)) {
            // A Reference is unwrapped to its entity before the link destination is read.
            Entity elem = (element is Reference)? ((Reference)element).getEntity() : element as Entity;
            String targetMeta = ((Link)elem).Destination.getUniqueName().getMetaclass();
            String containerMeta = container.getUniqueName().getMetaclass();
            if (("Actor" == targetMeta || "Use Case" == targetMeta) && targetMeta == containerMeta) {
               ret = true;
            }
         }
         return ret;
      }
   }
}
