/*
 * Node drag tool whose drops respect sequence order. It cuts and pastes even when the base would
 * not, as long as the drop height changes the order of the first dragged node. It also adds a
 * before or after anchor for the drop height to the cut-and-paste template.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Windows.Forms;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  public class OrderDependentDragTool : NodeDragTool
  {
    protected override void cutAndPasteElements(params object[] data)
    {
      // With no new parent the nodes stay in their current parent, and the anchor is still
      // computed there so a pure reorder gets a position.
      if (this.FutureParent == null)
        this.FutureParent = this.CurrentParent;

      Entity anchor;
      bool isBefore = true;
      anchor = InteractionToolsHelper.GetAnchor(this.FutureParent.ElementEntity, this.Diagram.DiagramReference, this.Diagram, this.LastPoint.Y, ref isBefore);
      if (anchor != null)
      {
        if (isBefore)
          this.CutAndPasteTemplate.setObjectPropertyValue("anchorBefore", anchor);
        else
          this.CutAndPasteTemplate.setObjectPropertyValue("anchorAfter", anchor);
      }

      base.cutAndPasteElements(data);
    }

    protected override bool isDoCutAndPaste()
    {
      if (!base.isDoCutAndPaste())
      {
        return (InteractionToolsHelper.IsOrderChanged((IDiagramNode)(this.Elements[0]), this.LastPoint.Y, this.Diagram));
      }

      return true;
    }
  }

}
