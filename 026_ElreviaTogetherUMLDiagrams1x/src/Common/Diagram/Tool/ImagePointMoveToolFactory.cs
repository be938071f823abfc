/*
 * Tool factory that returns a new ImagePointDragTool from every createTool call, so no drag state
 * is shared between drags.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;

public class ImagePointMoveToolFactory : IToolFactory
{
  public ImagePointMoveToolFactory()
  {
  }
  public ITool createTool()
  {
    return new ImagePointDragTool();
  }
}
