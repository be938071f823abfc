/*
 * Creates an AttributeShape for each attribute element placed inside another node. DiagramProvider
 * registers this viewmap under "rc:design:Attribute", and ClassShape sends those elements to its
 * attributes compartment.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
  public class DesignAttributeViewmap : InnerNodeViewmap
  {
    public DesignAttributeViewmap()
      : base()
    {
    }

    /// <summary>
    /// Each call returns a fresh shape, and its constructor also sets up in-place name editing.
    /// </summary>
    protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
    {
      return new AttributeShape(reference, parent);
    }

  }
}
