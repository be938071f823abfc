/*
 * Resolves a message's reference against lifelines rather than its raw ends. Source and
 * destination are each replaced by the SD20_Lifeline that ModelSearchHelper finds as their parent.
 * The source lifeline's reference then also serves as the message's parent reference. Participant
 * checks pass only in collections whose metaclass is CommunicationDiagram20.
 */
using System;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelBasics.BasicUpdaters;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Update{
    public class MessageReferenceUpdater : LinkReferenceUpdater{

        public override void resolveParticipantReferenceEntities(Entity origin, ReferenceCollection refColl, ref Entity source, ref Entity destination) {

            // Source and Destination are cast with as, so an end that is not an Entity is null
            // before the lifeline lookup.
            source = origin.Source as Entity;
            destination = origin.Destination as Entity;

            source = ModelSearchHelper.FindParentByMetaclass(source, new string[] { "SD20_Lifeline" });
            destination = ModelSearchHelper.FindParentByMetaclass(destination, new string[] { "SD20_Lifeline" });
        }

        public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef) {
            if (!"CommunicationDiagram20".Equals(refColl.getUniqueName().getMetaclass()) ) {
                return false;
            }
            // The parent is the source reference, so the message is filed under the lifeline it
            // starts from.
            parentRef = sourceRef;
            return true;
        }

        protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef){

            Entity source = origin.Source as Entity;
            Entity destination = origin.Destination as Entity;

            source = ModelSearchHelper.FindParentByMetaclass(source, new string[] { "SD20_Lifeline" });
            destination = ModelSearchHelper.FindParentByMetaclass(destination, new string[] { "SD20_Lifeline" });

            // Both lookups run in this collection, and the method reports success whatever they
            // return, so the caller gets the references exactly as found.
            sourceRef = refColl.FindReferenceForOrigin(source);
            destRef = refColl.FindReferenceForOrigin(destination);

            parentRef = sourceRef;

            return true;
        }
    }
}
