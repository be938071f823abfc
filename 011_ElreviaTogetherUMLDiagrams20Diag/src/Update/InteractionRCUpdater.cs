/*
 * Reference-collection updater that reports which entities the collection should show as children:
 * only the interaction found for it, or none.
 */
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Update
{
  internal class InteractionRCUpdater : ReferenceCollectionUpdater
  {
    public override EntityEnumeration getChildReferenceEntities(ReferenceCollection refColl)
    {
      // this method MUST return a NEW list
      ArrayList result = new ArrayList();

      Entity interaction = InteractionModelHelper.GetInteraction(refColl);
      // A missing interaction yields an empty enumeration rather than null.
      if (interaction != null)
        result.Add(interaction);

      return EnumerationConverter.CreateEntityEnumeration(result);
    }
  }
}
