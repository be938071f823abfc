using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Delete Performer for hidden link between interaction and interaction use.
    /// </summary>
    public class InteractionReferenceDeletePerformer : ReferenceDeletePerformer
    {
        /// <summary>
        /// Delete reference element. Delete also source entity.
        /// </summary>
        /// <param name="reference">The reference element to delete.</param>
        /// <param name="refCollection">The reference collection for reference.</param>
        /// <returns>True if delete process was successful.</returns>
        protected override bool Delete(Reference reference, ReferenceCollection refCollection)
        {
            // The link entity is looked up and deleted only after the reference itself has been
            // removed successfully; if the base delete fails, the link is left in place.
            bool result = base.Delete(reference, refCollection);
            if (result)
            {
                Entity link = InteractionModelHelper.GetLinkToInteraction(refCollection);
                if (link != null)
                {
                    link.delete();
                }
            }

            return result;
        }
    }
}
