/*
 * Deleting a reference collection also deletes the interaction container tied to it, when one is
 * found. The base deletion then runs, and its result is returned.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class InteractionRefCollDeletePerformer : DeleteRefCollectionPerformer
    {
        protected override bool Delete(Entity refColl)
        {
            // A refColl that is not a ReferenceCollection is passed as null. Without a container,
            // only the base delete happens.
            Entity interaction = (InteractionModelUtil.GetInteractionContainer(refColl as ReferenceCollection));
            if (interaction != null)
            {
                interaction.delete();
            }

            return base.Delete(refColl);
        }
    }
}
