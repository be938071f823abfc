/*
 * Node updater that keeps interaction containers out of diagram references. It reports no parent
 * entity, accepts no parent reference as valid and clears the draft parent on every resolution.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramInteraction.Update
{
    internal class InteractionContainerReferenceUpdater : NodeReferenceUpdater
    {
        public override Entity getParentReferenceEntity(Entity origin, ReferenceCollection refColl)
        {
            return null;
        }

        public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template)
        {
            return false;
        }

        public override void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference draftParent, Reference template)
        {
            draftParent = null;
        }
    }
}
