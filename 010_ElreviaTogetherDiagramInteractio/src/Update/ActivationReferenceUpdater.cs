/*
 * Resolves parent references for activations. When the collection's @ViewType is Collaboration, no
 * activation gets a parent reference and none is accepted as valid. Any other view type falls
 * through to the base node updater.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Update
{
    public class ActivationReferenceUpdater : NodeReferenceUpdater
    {
        public override void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference draftParent, Reference template)
        {
            string t = refColl.getPropertyValue("@ViewType");
            if ("Collaboration" == t)
            {
                // Clearing the draft parent and returning here skips the base resolution entirely.
                draftParent = null;
                return;
            }
            base.resolveParentReference(origin, refColl, ref draftParent, template);
        }

        public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template)
        {
            if ("Collaboration" ==refColl.getPropertyValue("@ViewType"))
            {
                return false;
            }
            return base.isValidParentReference(origin, refColl, parentRef, template);
        }
    }
}
