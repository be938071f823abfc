/*
 * Creates SupportsLinkShape objects for link references and keeps one shared list of satellite
 * viewmaps that covers the link's "@label" property.
 */
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class SupportsLinkViewmap : LinkViewmap
    {
        /// <summary>
        /// Static, so every instance and caller shares one list, built on the first request.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public SupportsLinkViewmap()
        {
        }

        override protected IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return new SupportsLinkShape(reference, parent, source, dest);
        }

        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            // Built on the first call only; later calls return the same list object, so changing
            // it affects every user.
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label",null, 2));
            }
            return ourSatelliteViewmaps;
        }
    }
}
