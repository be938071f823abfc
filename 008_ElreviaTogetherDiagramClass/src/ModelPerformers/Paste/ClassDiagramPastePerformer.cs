/*
 * Finishes moving a node during a class diagram paste. After the base move step, if the target is
 * a reference collection and the template carries no "MovedReference", a shortcut to the entity is
 * added there. The new shortcut is recorded on the template as "CreatedReference".
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.CopyPaste;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Paste
{
    public class ClassDiagramPastePerformer : SciPasteNodePerformer
    {
        protected override void PostMoveElement(Element element, Entity entity, Entity container, Entity target, Entity template, UniqueNameDescriptor descriptor)
        {
            base.PostMoveElement(element, entity, container, target, template, descriptor);
            ReferenceCollection collection = target as ReferenceCollection;
            Reference reference = template.getObjectPropertyValue("MovedReference") as Reference;
            // A moved reference on the template, or a target that is not a ReferenceCollection,
            // leaves the base result as it is.
            if (reference == null && collection != null)
            {
                Reference newReference = DMPerformerUtil.AddShortcut(collection, entity);
                template.setObjectPropertyValue("CreatedReference", newReference);
            }
        }
    }
}
