/*
 * Builds implementation links as ImplementationLinkShape. It also creates, on first use, one
 * static list of four link satellites: label at position 3, stereotype at 2 with the stereotype
 * property provider, client role at 1 and supplier role at 5.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class ImplementationLinkViewmap : LinkViewmap
  {
    private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

    protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
    {
      return new ImplementationLinkShape(reference, parent, source, dest);
    }

    public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
    {
      // Later calls return this same list.
      if (ourSatelliteViewmaps == null)
      {
        ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", 1));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", 5));
      }
      return ourSatelliteViewmaps;
    }
  }
}
