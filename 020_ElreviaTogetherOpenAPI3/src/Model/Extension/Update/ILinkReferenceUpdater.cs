/*
 * Callbacks for link references in a ReferenceCollection. The ref parameters let an implementation
 * replace the caller's draft parent, source, destination or parentRef in place.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.OpenAPI3.Model.Extension.Update{
public interface ILinkReferenceUpdater{
 void resolveParentAndParticipantReferences(Entity origin,ReferenceCollection refColl,ref Reference draftParent,Reference template);
 void resolveParticipantReferenceEntities (Entity origin,ReferenceCollection refColl,ref Entity source,ref Entity destination);
 bool isValidParticipantAndParentReferences(Entity origin,ReferenceCollection refColl,Reference sourceRef,Reference destRef,ref Reference parentRef);
}
}
