/*
 * Hands the update framework a reference collection's children by returning the collection's own
 * childEntities enumeration; the method is virtual for subclasses.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;

namespace Elrevia.Together.ModelBasics.BasicUpdaters
{
    public class ReferenceCollectionUpdater : IReferenceCollectionUpdater
    {
        public virtual EntityEnumeration getChildReferenceEntities(ReferenceCollection refColl)
        {
            return refColl.childEntities();
        }
    }
}
