/*
 * Finishes moving an association class during a paste. The base move step runs first. Then, if the
 * paste target is a reference collection and the template holds no "MovedReference", a shortcut to
 * the moved entity is added to that collection. The new reference is stored on the template under
 * "CreatedReference".
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.CopyPaste;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Paste
{
    public class AssociationClassClassDiagramPastePerformer : SciPasteAssociationClassPerformer
    {
        protected override void PostMoveElement(Element element, Entity entity, Entity container, Entity target, Entity template, UniqueNameDescriptor descriptor)
        {
            base.PostMoveElement(element, entity, container, target, template, descriptor);
            ReferenceCollection collection = target as ReferenceCollection;
            Reference reference = template.getObjectPropertyValue("MovedReference") as Reference;
            // Both conditions must hold. If a reference came along with the move, or the target
            // does not cast to ReferenceCollection, nothing happens beyond the base step.
            if (reference == null && collection != null)
            {
                Reference newReference = DMPerformerUtil.AddShortcut(collection, entity);
                template.setObjectPropertyValue("CreatedReference", newReference);
            }
        }
    }
}
