/*
 * Defines the drawn shape for a manifestation link between a source and destination diagram
 * element. It puts a pointer arrow at the destination end and swaps in a custom border style,
 * leaving all else to the base link shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Shapes
{
  public class ManifestationLinkShape20 : DiagramLinkShape
	{
    private const string MANIFESTATION = "MANIFESTATION";

    public ManifestationLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
      : base(reference, parent, source, dest)
    {
      // Set in the constructor so each instance carries the arrow from creation.
      setEndDecoration("pointer_arrow");
    }

    protected override ShapeStyle createStyle()
    {
      // Overrides the base style with the factory's shared custom border style.
      return StyleFactory.Instance.createCustomBorderStyle();
    }
	}
}
