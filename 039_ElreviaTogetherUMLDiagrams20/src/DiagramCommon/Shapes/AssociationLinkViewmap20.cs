/*
 * Creates AssociationLinkShape20 shapes for association links and supplies the satellite viewmaps
 * that show text around the link. The satellite list is built once on first request and kept in a
 * static field. Later calls return that same instance, and DiagramProvider registers it for both
 * association registration classes.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class AssociationLinkViewmap20 : LinkViewmap
    {

        /// <summary>
        /// Stays null until the first call. It is shared by every instance and by both
        /// registrations.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public AssociationLinkViewmap20() : base()
        {
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return new AssociationLinkShape20(reference, parent, source, dest);
        }

        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                // Holds nine entries in add order: label, association-as-class, stereotype, two
                // cardinalities, two roles and two end-property in-place entries.
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@label",
                        2));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@associationAsClass",
                        3));
                // Only the stereotype entry takes a property provider, the same one the other link
                // viewmaps use.
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("@stereotype",
                                                        DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance,
                        2));
                // Client-side and supplier-side entries pass different second arguments, and the
                // role and end-properties entries on each side share a value. The three-argument
                // entries all pass true.
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("clientCardinality",
                        0, true));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("supplierCardinality",
                        4, true));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("$associationRoleClientInplace",
                        1));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("$associationRoleSupplierInplace",
                        5));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("$associationEndClientPropertiesInplace",
                        1, true));
                ourSatelliteViewmaps.Add(
                    new LinkPropertySatelliteViewmap("$associationEndSupplierPropertiesInplace",
                        5, true));
            }

            return ourSatelliteViewmaps;
        }
    }
}
