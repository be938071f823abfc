/*
 * A single-method contract that returns the child entities of a given ReferenceCollection.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Extension.Update{
public interface IReferenceCollectionUpdater{
 Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration getChildReferenceEntities(ReferenceCollection refColl);
}
}
