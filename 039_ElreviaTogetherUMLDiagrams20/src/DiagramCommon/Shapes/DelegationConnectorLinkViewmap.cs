/*
 * Maps delegation connector references to DelegationConnectorLinkShape20 shapes and supplies the
 * fixed list of satellite labels shown around such links. DiagramProvider registers an instance
 * under "rc:delegationConnector20" and passes the result of getSatelliteViewmaps to the
 * registration utility.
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
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class DelegationConnectorLinkViewmap: LinkViewmap
    {
        /// <summary>
        /// Shared by all instances and filled on the first getSatelliteViewmaps call.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public DelegationConnectorLinkViewmap()
        {
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
        {
            return (DiagramLinkShape) new DelegationConnectorLinkShape20( reference, parent, source, dest );
        }

        /// <summary>
        /// The new modifier hides the base member, so callers get this list only when they call it
        /// through this class, as DiagramProvider does.
        /// </summary>
        public new static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if(ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
                // The kind label text comes from the nested provider, which wraps the "@kind"
                // value with the "<<>>" bracket string.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@kind", DelegationConnectorLinkShape20.ConnectorKindSatellitePropertyProvider.Instance, 2));
            }

            return ourSatelliteViewmaps;
        }
    }
}
