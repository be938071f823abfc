/*
 * Reference updater that accepts a parent reference only when it points at the origin's actual
 * model parent. Matching pairs are then checked by the base NodeReferenceUpdater rules.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Update
{
  internal class InteractionContentReferenceUpdater : NodeReferenceUpdater
  {
    public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template)
    {
      if (origin.getParent() != parentRef.getEntity())
        return false;

      return base.isValidParentReference(origin, refColl, parentRef, template);
    }
  }

}
