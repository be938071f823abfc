/*
 * Creates ConnectorLinkShape20 shapes for connector links and supplies two satellites, a label and
 * a stereotype. They are built once into a static list that every later call returns.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class ConnectorLinkViewmap : LinkViewmap
    {
        /// <summary>
        /// Null until the first getSatelliteViewmaps call, and shared by all instances.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public ConnectorLinkViewmap() : base()
        {
        }

        /// <summary>
        /// DiagramProvider registers this viewmap under rc:connector20.
        /// </summary>
        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return new ConnectorLinkShape20(reference, parent, source, dest);
        }

        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@label",
                        3));

                // The stereotype satellite takes the shared stereotype property provider, while
                // the label uses only a property name and a number.
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@stereotype",
                                                        DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance,
                        2));
            }

            return ourSatelliteViewmaps;
        }
    }
}
