/*
 * Sets how association links are referenced in each diagram view. In a Sequence view the
 * participant check fails, and validation clears the parent, source and destination references and
 * reports a change. In any other view the source reference becomes the parent and validation
 * reports no change.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Update
{
    public class AssociationLinkReferenceUpdater : LinkReferenceUpdater
    {
        public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef)
        {
            bool returnValue = true;

            string viewType = refColl.getPropertyValue("@ViewType");
            if ("Sequence" == viewType)
            {
                returnValue = false;
            }
            else
            {
                // Outside Sequence views the link is placed under its source reference.
                parentRef = sourceRef;
            }

            return returnValue;
        }

        protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef)
        {
            // Stays false unless the Sequence branch clears the references.
            bool returnValue = false;

            string viewType = refColl.getPropertyValue("@ViewType");
            if ("Sequence" == viewType)
            {
                parentRef = null;
                sourceRef = null;
                destRef = null;
                returnValue = true;
            }

            return returnValue;
        }
    }
}
