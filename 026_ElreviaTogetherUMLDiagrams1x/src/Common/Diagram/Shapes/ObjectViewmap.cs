/*
 * Viewmap that creates an ObjectShape as the top shape of each object element; everything else
 * comes from MutableNodeViewmap.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class ObjectViewmap : MutableNodeViewmap
  {
    protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
    {
      return new ObjectShape(reference, parent);
    }
  }
}
