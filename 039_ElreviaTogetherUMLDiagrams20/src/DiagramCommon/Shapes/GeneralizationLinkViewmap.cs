/*
 * Creates GeneralizationLinkShape20 shapes for generalization links and supplies four satellites:
 * label, stereotype, client role and supplier role. Their arguments are the same as the dependency
 * viewmap's. The list is built on the first call, held in a static field and returned unchanged
 * afterwards.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class GeneralizationLinkViewmap : LinkViewmap
    {
        /// <summary>
        /// Null until the first call, and shared by every instance.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public GeneralizationLinkViewmap() : base()
        {
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            // DiagramProvider registers this viewmap under Generalization20, where a config option
            // can filter these links out.
            return new GeneralizationLinkShape20(reference, parent, source, dest);
        }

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
                // The role satellites are attached only through this list; the shape itself sets
                // just the end triangle and the style.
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
