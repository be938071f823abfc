/*
 * Builds the node shapes for classes. A top-level element gets a ClassShape with compartments, a
 * nested one gets an InnerClassShape, and child elements are added to or removed from the parent
 * ClassShape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
  internal class ClassViewmap : MutableNodeViewmap
  {
    public ClassViewmap()
      : base() { }

    public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
    {
      // The parent must be a ClassShape; any other type fails this cast with InvalidCastException.
      ClassShape shape = (ClassShape)parent;
      return shape.addDiagramElement(child);
    }

    public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
      return ((ClassShape)parent).removeDiagramElement(child);
    }

    protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
    {
      return new ClassShape(reference, parent);
    }
    
    protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
    {
      return new InnerClassShape(reference, parent);
    }
    
  }
}
