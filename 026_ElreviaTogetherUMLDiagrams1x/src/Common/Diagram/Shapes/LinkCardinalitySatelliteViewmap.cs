/*
 * Viewmap for cardinality labels on links. It creates LinkCardinalitySatelliteShape with its
 * property name and position prescription, so the label gets the cardinality combo editor.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class LinkCardinalitySatelliteViewmap : LinkPropertySatelliteViewmap
  {
    public LinkCardinalitySatelliteViewmap(string propName, int positionPrescription) : base(propName, positionPrescription, true)
    {
    }

    protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
    {
      return new LinkCardinalitySatelliteShape(reference, parent, PropertyName, myPositionPrescription);
    }
  }
}
