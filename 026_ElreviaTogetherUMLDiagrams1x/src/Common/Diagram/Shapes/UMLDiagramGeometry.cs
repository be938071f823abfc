namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  /// <summary>
  /// Distances shared by the UML diagram shapes.
  /// </summary>
  public class UMLDiagramGeometry
  {
    public const int INNER_NODE_HORIZONTAL_MARGIN = 10;
  }
}
