/*
 * Drag tool that drops a move when the first dragged node's new top-left corner would fall outside
 * the bounds of its container's shape; otherwise the normal node drag runs. data[0] holds the move
 * offset as a Point.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;

public class ImagePointDragTool : NodeDragTool
{
  protected override void moveElements(params object[] data)
  {;
    IDiagramNode node = Elements[0] as IDiagramNode;
    System.Drawing.Point nodeLocation = node.Location;
    System.Drawing.Point offset = (System.Drawing.Point)data[0];
    nodeLocation.Offset(offset);
    if (!node.Parent.ElementContainer.getDiagramElementContainer(node).ShapeContainer.getBounds().Contains(nodeLocation))
      return;
    base.moveElements(data);
  }
}
