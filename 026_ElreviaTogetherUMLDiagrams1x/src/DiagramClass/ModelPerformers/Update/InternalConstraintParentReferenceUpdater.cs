/*
 * Supplies the child entities of a reference's entity, leaving out every child whose unique name
 * reports the metaclass "Constraint". The remaining children are returned in their enumeration
 * order.
 */
using System.Collections;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update
{
public class InternalConstraintParentReferenceUpdater : NodeReferenceUpdater
{
  public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
  {
    ArrayList entities = new ArrayList();


    // The referenced entity must be a Container, or this cast throws InvalidCastException.
    EntityEnumeration entChildEnum = ((Container)reference.getEntity()).childEntities();

    while (entChildEnum.hasMoreElements())
    {
      Entity ent = entChildEnum.next();
      // This is an exact string match on the metaclass name.
      if (!(ent.getUniqueName().getMetaclass() == "Constraint"))
        entities.Add(ent);
    }

    return EnumerationConverter.CreateEntityEnumeration(entities);
  }
}
}
