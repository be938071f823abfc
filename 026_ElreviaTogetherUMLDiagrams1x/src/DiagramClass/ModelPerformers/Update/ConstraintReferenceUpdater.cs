/*
 * Restricts parent references to reference collections. Any other parent is dropped during
 * resolution and rejected during validation, and for collections the base updater decides.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update
{
public class ConstraintReferenceUpdater : NodeReferenceUpdater
{
  public override void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, Reference template)
  {
    // A parent that isn't a ReferenceCollection is replaced with null through the ref parameter,
    // so the caller sees no parent.
    if (!(parentRef is ReferenceCollection))
        parentRef = null;
  }

  public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template)
  {
    bool result = false;
    // A non-collection parent is invalid without consulting the base check.
    if (parentRef is ReferenceCollection)
    {
      result = base.isValidParentReference(origin, refColl, parentRef, template);
    }
    return result;
  }
}
}
