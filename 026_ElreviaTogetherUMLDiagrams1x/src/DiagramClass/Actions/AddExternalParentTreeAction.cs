/*
 * Adds a class and its whole chain of ancestors, found through $Extends properties, to the diagram
 * in one action. Apply resets both sets, resolves the destination, gathers ancestors through a
 * recursive walk, adds a reference for each gathered entity and records them in myCreatedRefs for
 * the inherited PostApply to lay out and select. Ancestors already shown directly on the diagram
 * are not added again.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions;

using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

public class AddExternalParentTreeAction : AddExternalParentAction
{
  private readonly HashSet<Entity> myVisited = new HashSet<Entity>();
  public AddExternalParentTreeAction(AbstractAction.ActionInitializer initializer)
    : base(initializer)
  {
  }
  public override bool Apply(IActionContext context)
  {
    try
    {
      // The sets are cleared first because the same action object may be applied more than once.
      myCreatedRefs.Clear();
      myVisited.Clear();
      Hashset entities = new Hashset();
      int destId = (int)context.GetParameter("Destination");
      Entity destEntity = ModelSearchHelper.GetEntity(ModelAccess.getInstance().findElement(destId));
      entities.Add(destEntity);
      if (destEntity != null)
      {
        // Marking the destination visited stops the walk if an ancestor chain leads back to it.
        myVisited.Add(destEntity);
        collectAncestors(destEntity, context.Diagram, entities);
        foreach (Entity e in entities)
        {
          Reference newRef = context.Diagram.addReference(e, null);
          if (newRef != null)
            myCreatedRefs.Add(newRef);
        }
      }
    }
    catch (VetoException) { }
    return true;
  }
  /// <summary>
  /// Each $Extends property's subproperties carry an $Extends value that ShapeUtils.getExtendsId
  /// turns into an element id; ids that resolve to no Entity are skipped. Example: C extends B
  /// extends A with B already on the diagram gives {C, A}, and B is still walked to reach A.
  /// </summary>
  private void collectAncestors(Entity entity, ReferenceCollection rc, Hashset entities)
  {
    for (PropertyEnumeration pe = entity.properties("$Extends"); pe.hasMoreElements(); )
    {
      PropertyMap extNode = pe.next().getSubproperties();
      if (extNode != null)
      {
        int anExtendsID = ShapeUtils.getExtendsId(extNode.getPropertyValue("$Extends"));
        Entity anExtends = ModelAccess.getInstance().findElement(anExtendsID) as Entity;
        if (anExtends != null)
        {
          bool alreadyInModel = false;
          ReferenceEnumeration resEnum = rc.FindReferencesForOrigin(anExtends, rc.AcceptEntityReferences);
          while (resEnum.hasMoreElements())
          {
            Reference aRef = resEnum.next();
            if (aRef.getParentReference() == rc)
            {
              alreadyInModel = true;
              break;
            }
          }
          // Ancestors already present are still walked so their own parents get added; each
          // ancestor is walked only once.
          if (!alreadyInModel)
            entities.Add(anExtends);
          // HashSet.Add returns false for an entity already walked, which ends the recursion on
          // repeated or cyclic inheritance.
          if (myVisited.Add(anExtends))
            collectAncestors(anExtends, rc, entities);
        }
      }
    }
  }
}
