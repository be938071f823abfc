/*
 * Checks collaboration links, and the participant check fails unless the collection's metaclass is
 * Interaction Diagram. Inside such a diagram a Sequence view rejects the link, and other views
 * parent it under its source reference. In a Sequence view validation nulls all three references
 * and returns true; otherwise it changes nothing and returns false.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Update
{
    public class CollaborationLinkReferenceUpdater : LinkReferenceUpdater
    {
        public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef)
        {
            // This check runs first, so parentRef is left as it was for any collection that is not
            // an Interaction Diagram.
            if ("Interaction Diagram" != (refColl.getUniqueName()).getMetaclass())
            {
                return false;
            }
            bool returnValue = true;

            string viewType = refColl.getPropertyValue("@ViewType");
            if ("Sequence" == viewType)
            {
                returnValue = false;
            }
            else
            {
                parentRef = sourceRef;
            }

            return returnValue;
        }

        protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef)
        {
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
