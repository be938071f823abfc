/*
 * Callbacks for node references in a ReferenceCollection: resolve a parent through the ref
 * draftParent, check a candidate parent against a template, and return the child and parent
 * entities.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.OpenAPI3.Model.Extension.Update{
public interface INodeReferenceUpdater{
 void resolveParentReference (Entity origin,ReferenceCollection refColl,ref Reference draftParent,Reference template);
 bool isValidParentReference(Entity origin,ReferenceCollection refColl,Reference parentRef,Reference template);
 Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration getChildReferenceEntities (Reference reference, ReferenceCollection refColl);
 Entity getParentReferenceEntity(Entity origin,ReferenceCollection refColl);
}
}
