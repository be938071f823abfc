/*
 * Supplies only those children of a reference's entity that LinkHelper.IsLink accepts, keeping
 * their enumeration order.
 */
using System.Collections;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update
{
public class ObjectReferenceUpdater : NodeReferenceUpdater
{
  public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
  {
    Entity container = reference.getEntity();
    ArrayList entities = new ArrayList();

    // The entity must be a Container, or this cast throws InvalidCastException.
    EntityEnumeration entChildEnum = ((Container)container).childEntities();

    while (entChildEnum.hasMoreElements())
    {
      Entity ent = entChildEnum.next();
      // Every other child is dropped, so an entity without link children yields an empty
      // enumeration.
      if (LinkHelper.IsLink(ent))
        entities.Add(ent);
    }

    return EnumerationConverter.CreateEntityEnumeration(entities);
  }
}
}
