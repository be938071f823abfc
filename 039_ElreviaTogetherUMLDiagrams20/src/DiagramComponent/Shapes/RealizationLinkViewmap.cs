/*
 * Creates RealizationLinkShape20 shapes for realization references and supplies the satellite
 * labels shown around such links. DiagramProvider registers an instance under "Realization20" and
 * passes the result of getSatelliteViewmaps to the registration utility.
 */
using System.Collections.Generic;

using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Shapes
{
	public class RealizationLinkViewmap: LinkViewmap
    {
        /// <summary>
        /// Static, so it is built once and shared by every caller of getSatelliteViewmaps.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		public RealizationLinkViewmap()
		{
		}

		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return (DiagramLinkShape) new RealizationLinkShape20( reference, parent, source, dest );
		}

        /// <summary>
        /// Later calls return the same list object, so any change one caller makes to it is seen by
        /// every caller.
        /// </summary>
        public new static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if(ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();

                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
                // Stereotype text comes from the provider in DiagramLinkShape, the same one the
                // delegation connector list uses.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", 1));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", 5));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("realization", 2, true));
            }
            
            return ourSatelliteViewmaps;
        }
	}
}
