using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Create performer that refuses a second link to an interaction already referenced in the collection.
    /// </summary>
    public class InteractionReferenceCreatePerformer : ReferenceCreatePerformer
    {
        /// <summary>
        /// Checks whether the target (link) end is given
        /// </summary>
        /// <param name="origin">The origin (source) entity in the link to be created.</param>
        /// <param name="container">The target model reference of he link to be created.</param>
        /// <param name="refCollection">The refCollection of the target entity.</param>
        /// <param name="template">The data to be used for the link element.</param>
        /// <returns></returns>
        protected override bool CanCreate(Entity origin,
            Reference container,
            ReferenceCollection refCollection,
            PropertyMap template)
        {
            // The container is expected to be a ReferenceCollection; if it is not,
            // targetCollection is null.
            ReferenceCollection targetCollection = container as ReferenceCollection;
            Entity interaction = InteractionModelHelper.GetInteraction(targetCollection);
            // Creation is refused when the interaction found for this collection already has a
            // reference there, which keeps at most one such link per collection.
            if (interaction != null && targetCollection.FindReferenceForOrigin(interaction) != null)
            {
                return false;
            }

            return true;
        }
    }
}
