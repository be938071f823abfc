/*
 * Maps message links onto diagram references. Participants default to the link's model source and
 * destination; in a Collaboration view each end is replaced by an enclosing Object. The
 * participant check accepts only Interaction Diagram collections and parents the link under its
 * source reference. In a Sequence view, validation rebinds source and destination references that
 * are missing or point at other entities, and keeps the parent equal to the source.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Update
{
    public class MessageLinkReferenceUpdater : LinkReferenceUpdater
    {
        public override void resolveParticipantReferenceEntities(Entity origin, ReferenceCollection refColl, ref Entity source, ref Entity destination)
        {
            source = origin.Source as Entity;
            destination = origin.Destination as Entity;

            string viewType = refColl.getPropertyValue("@ViewType");
            if ("Collaboration" == viewType)
            {
                // find local object
                source = ModelSearchHelper.FindParentByMetaclass(source, new string[] { "Object" });
                destination = ModelSearchHelper.FindParentByMetaclass(destination, new string[] { "Object" });
            }
        }

        public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef)
        {
            // handle not when dialog for Interaction Diagram is opened
            if ("Interaction Diagram" != refColl.getUniqueName().getMetaclass())
            {
                return false;
            }
            // The parent is always the source reference, whatever it was before.
            parentRef = sourceRef;
            return true;
        }

        protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef)
        {
            bool returnValue = false;

            string viewType = refColl.getPropertyValue("@ViewType");
            if ("Sequence" == viewType)
            {
                Entity source = origin.Source as Entity;
                Entity destination = origin.Destination as Entity;

                // A reference is replaced when it is null or refers to a different entity than the
                // link's model end. The method returns true only if at least one end was replaced.
                if (sourceRef == null || sourceRef.getEntity() != source)
                {
                    sourceRef = refColl.FindReferenceForOrigin(source);
                    returnValue = true;
                }

                if (destRef == null || destRef.getEntity() != destination)
                {
                    destRef = refColl.FindReferenceForOrigin(destination);
                    returnValue = true;
                }

                // Correcting only the parent does not set the return value, so a fix to the parent
                // alone still reports false.
                if (parentRef != sourceRef)
                {
                    parentRef = sourceRef;
                }
            }

            return returnValue;
        }
    }
}
