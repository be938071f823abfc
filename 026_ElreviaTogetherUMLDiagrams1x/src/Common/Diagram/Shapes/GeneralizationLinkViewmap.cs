/*
 * Builds generalization links. The viewmap creates a GeneralizationLinkShape that ends in a
 * triangle pointer decoration and uses a style whose only preset property is a fore color of RGB
 * 0, 64, 64. A static list, built on first use, describes the four text satellites and is shared
 * by every caller.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class GeneralizationLinkViewmap : LinkViewmap
  {
    private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

    protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
    {
      return new GeneralizationLinkShape(reference, parent, source, dest);
    }

    public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
    {
      // Built on the first call and returned as the same instance afterwards. The numbers are
      // position prescriptions: label 3, stereotype 2, client role 1, supplier role 5. Only the
      // stereotype satellite gets a property provider.
      if (ourSatelliteViewmaps == null)
      {
        ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, 3));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", null, 1));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", null, 5));
      }
      return ourSatelliteViewmaps;
    }
  }

  public class GeneralizationLinkShape : DiagramLinkShape
  {
    public GeneralizationLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
      : base(reference, parent, source, dest)
    {
      setEndDecoration("pointer_triangle");
    }

    protected override ShapeStyle createStyle()
    {
      return new TheLinkStyle();
    }

    private class TheLinkStyle : DynamicShapeStyle
    {
      private static Hashtable table;

      static TheLinkStyle()
      {
        // Capacity 2 with load factor 1.0. getInitialState returns this one static table to every
        // style instance.
        table = new Hashtable(2, 1.0f);
        table[ShapeStyleProperties.ForeColor] = Color.FromArgb(0, 64, 64);
      }

      protected override Hashtable getInitialState()
      {
        return table;
      }
    }
  }
}
