/*
 * Allows deleting a default diagram only when it has a parent, that parent is already deleted, and
 * the base check also agrees; otherwise the diagram is kept.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete
{
	public class DeleteDefaultDiagramPerformer : DMDeletePerformer
	{
        protected override bool CanDelete(Entity entity)
        {
            // The null test comes first so isDeleted is never called on a missing parent; the base
            // check runs only once the parent test passes.
            if (entity.getParent() != null && entity.getParent().isDeleted() && base.CanDelete(entity))
            {
                return true;
            }
            return false;
        }
    }
}
