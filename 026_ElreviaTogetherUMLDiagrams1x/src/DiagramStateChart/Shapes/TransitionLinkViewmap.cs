/*
 * Maps transition references to diagram shapes: createShape builds a TransitionLinkShape for each
 * link, and a static list describes the property labels placed around transition links.
 */
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    public class TransitionLinkViewmap : LinkViewmap
    {
        /// <summary>
        /// Built on the first getSatelliteViewmaps call and then shared by every instance.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public TransitionLinkViewmap() : base()
        {
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return new TransitionLinkShape(reference, parent, source, dest);
        }

        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if (ourSatelliteViewmaps == null)
            {
                // Send and receive times have no value provider, constraint and stereotype use
                // their singleton providers; $constraint and $event_name both take 3.
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$send_time", null, 1));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$receive_time", null, 5));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$constraint", TransitionLinkShape.ConstraintSatellitePropertyProvider.Instance, 3));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$event_name", 3));
            }
            // Every caller gets this same list object, so changing it affects all callers.
            return ourSatelliteViewmaps;
        }
    }
}
