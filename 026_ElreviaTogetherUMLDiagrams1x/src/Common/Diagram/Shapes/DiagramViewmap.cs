/*
 * Maps diagram elements to node shapes: top shapes become DiagramShape and inner ones
 * InnerMemberShape. Adding or removing a child is handed to the parent cast to DiagramShape, so a
 * parent of any other type throws InvalidCastException.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class DiagramViewmap : MutableNodeViewmap
  {
    public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
    {
      return ((DiagramShape) parent).addDiagramElement(child);
    }

    public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
    {
      return ((DiagramShape) parent).removeDiagramElement(child);
    }

    protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
    {
      return new DiagramShape(reference, parent);
    }

    protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
    {
      return new Elrevia.Together.Diagram.Basics.Diagram.Shapes.InnerMemberShape(reference, parent, true);
    }
  }
}
