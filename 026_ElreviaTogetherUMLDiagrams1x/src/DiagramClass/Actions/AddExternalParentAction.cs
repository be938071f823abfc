/*
 * Adds the model element named by the Destination parameter to the current diagram, then lays out
 * and selects the new node. CanApply refuses when the element cannot be found or already has a
 * reference directly under the diagram. Apply records each created reference in myCreatedRefs, and
 * PostApply runs the layout and selection as one diagram batch before clearing that set.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DrawingSurface;

public class AddExternalParentAction : BaseDiagramAction
{
  /// <summary>
  /// Filled by Apply and read by doAction during PostApply; protected so
  /// AddExternalParentTreeAction can fill it with several references.
  /// </summary>
  protected Hashset myCreatedRefs = new Hashset();
  public AddExternalParentAction(AbstractAction.ActionInitializer initializer)
    : base(initializer)
  {
  }
  public override bool IsApplicable(IActionContext context)
  {
    return base.IsApplicable(context) && context.GetParameter("Destination") != null;
  }
  public override bool CanApply(IActionContext context)
  {
    bool canApply = base.CanApply(context);
    if (canApply)
    {
      ReferenceCollection dz = context.Diagram;
      int destinationId = (int)context.GetParameter("Destination");
      Entity target = ModelAccess.getInstance().findElement(destinationId) as Entity;
      if (target == null)
        return false;
      ReferenceEnumeration refs = dz.FindReferencesForOrigin(target, dz.AcceptEntityReferences);
      while (refs.hasMoreElements())
      {
        Reference reference = refs.next();
        // Only references whose parent is the diagram itself count; a reference nested inside
        // another node does not block the action.
        if (reference.getParentReference() == dz)
          return false;
      }
    }
    return canApply;
  }
  public override bool Apply(IActionContext context)
  {
    try
    {
      int destId = (int)context.GetParameter("Destination");
      // A negative id stops here; a vetoed addReference still returns true.
      if (destId < 0)
        return false;
      Reference newRef = context.Diagram.addReference(ModelSearchHelper.GetEntity(ModelAccess.getInstance().findElement(destId)), null);
      if (newRef != null)
        myCreatedRefs.Add(newRef);
    }
    catch (VetoException) { }
    return true;
  }
  public override void PostApply(IActionContext context)
  {
    ReferenceCollection dz = context.Diagram;
    IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.getDiagram(dz);
    diagram.execute(new DiagramBatch(doAction), diagram);
    // Cleared after the batch because doAction reads the set.
    myCreatedRefs.Clear();
  }
  private void doAction(params object[] data)
  {
    IDiagramDrawing diagram = (IDiagramDrawing)data[0];
    System.Collections.ArrayList selections = new System.Collections.ArrayList();
    foreach (Reference newRef in myCreatedRefs)
    {
      IDiagramNode node = diagram.getDiagramElement(newRef.getUniqueName().getID()) as IDiagramNode;
      if (node != null)
      {
        // Each found node gets a LAYOUT modification and joins the selection; a reference with no
        // drawn node is skipped. The new selection replaces the old one.
        node.modify(Modifiers.LAYOUT);
        selections.Add(node);
      }
    }
    diagram.DiagramSelection.setSelection(selections, new ApplicableShape[0]);
  }
}
