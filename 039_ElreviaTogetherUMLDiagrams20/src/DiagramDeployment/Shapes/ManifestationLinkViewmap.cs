/*
 * Maps a manifestation link to its shape and to the labels placed around it. createShape builds a
 * ManifestationLinkShape20 from the reference and its parent, source and destination elements. The
 * label list is static: it is built on the first request and then returned to every later caller.
 */
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Shapes
{
  public class ManifestationLinkViewmap : LinkViewmap
  {
    /// <summary>
    /// Stays null until getSatelliteViewmaps first runs, then holds the shared list.
    /// </summary>
    private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

    public ManifestationLinkViewmap()
    {
    }

    protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
    {
      return new ManifestationLinkShape20(reference, parent, source, dest);
    }

    public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
    {
      if (ourSatelliteViewmaps == null)
      {
        ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
        // Each entry binds a property key to a spot on the link: label in the middle, stereotype
        // on top, and the two roles at the bottom corners.
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", LabelPosition.MIDDLE));

        ourSatelliteViewmaps.Add(
          new LinkPropertySatelliteViewmap("@stereotype",
          DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, LabelPosition.TOP));

        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", LabelPosition.BOTTOM_LEFT));
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", LabelPosition.BOTTOM_RIGHT));
        // This key has no @ prefix and is the only entry passing the extra true flag.
        ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("manifestation", LabelPosition.TOP, true));
      }

      // Returns the same list object each time, so a caller's change is seen by all later callers.
      return ourSatelliteViewmaps;
    }
  }
}
