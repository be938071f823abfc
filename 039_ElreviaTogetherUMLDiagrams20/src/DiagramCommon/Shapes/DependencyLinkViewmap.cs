/*
 * Creates DependencyLinkShape20 shapes for dependency links and supplies four satellites: label,
 * stereotype, client role and supplier role. The list is built once into a static field, and every
 * call returns the same instance.
 */
using System.Collections.Generic;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class DependencyLinkViewmap : LinkViewmap
    {
        /// <summary>
        /// Null until first requested; one list serves all instances.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public DependencyLinkViewmap() : base()
        {
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return new DependencyLinkShape20(reference, parent, source, dest);
        }

        /// <summary>
        /// The arguments match GeneralizationLinkViewmap's list entry for entry, but the two lists
        /// are separate objects.
        /// </summary>
        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@label",
                        3));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@stereotype",
                                                        DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance,
                        2));
                // The client role uses the same second argument as the association viewmap's
                // client role entry, and the supplier role likewise.
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@clientRole",
                        1));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@supplierRole",
                        5));
            }

            return ourSatelliteViewmaps;
        }
    }

}
