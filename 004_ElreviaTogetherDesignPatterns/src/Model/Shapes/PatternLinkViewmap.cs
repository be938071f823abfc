/*
 * Builds pattern links as PatternLinkShape instances and supplies the satellite viewmaps that show
 * link properties beside the line. The satellite list is static, so every caller shares one
 * instance.
 */
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.DesignPatterns.Model.Shapes
{
    class PatternLinkViewmap : LinkViewmap
    {
        /// <summary>
        /// Built lazily by getSatelliteViewmaps and then reused for the rest of the process.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public PatternLinkViewmap()
        {
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return new PatternLinkShape(reference, parent, source, dest);
        }

        /// <summary>
        /// The first call fills the list, and each later call returns the same object without
        /// rebuilding it.
        /// </summary>
        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                // "@label" sits at the MIDDLE_START slot with no custom property provider.
                // "@supplierRole" sits at the END slot and reads its value through the shape's own
                // provider.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, SatelliteConnectionSlot.MIDDLE_START));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", PatternLinkShape.SupplierRoleSatellitePropertyProvider.Instance, SatelliteConnectionSlot.END));
            }
            return ourSatelliteViewmaps;
        }
    }
}
