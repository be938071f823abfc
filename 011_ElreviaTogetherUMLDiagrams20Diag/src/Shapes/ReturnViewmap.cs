/*
 * Creates reply link shapes and holds the satellite viewmaps for their label, cached sequence
 * number and stereotype.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class ReturnViewmap : LinkViewmap
    {
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            // Source and destination are swapped when they are handed to ReturnShape20, so the
            // shape's source is the model link's destination.
            return new ReturnShape20(reference, parent, dest, source);
        }

        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            // The list is built once and then shared by every caller, so any change made to it is
            // seen by all of them.
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", MessageShape20.LabelSatellitePropertyProvider.Instance, 0));
                // The sequence number satellite is given no provider.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("call_cachedSequenceNumber", null, 0));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("call_stereotype", MessageShape20.StereotypeSatellitePropertyProvider.Instance, 0));
            }

            return ourSatelliteViewmaps;
        }
    }
}
