/*
 * Registers the component diagram's viewmaps, keyed by metaclass name, and adds satellite label
 * viewmaps for the two link kinds.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Shapes
{
    public class DiagramProvider : DiagramExtensionProvider
    {
        public DiagramProvider(string group) : base(group)
        {
            addViewmap("ComponentDiagram20", new DiagramViewmap());
            addViewmap("Component20", new ComponentViewmap());
            addViewmap("rc:delegationConnector20", new DelegationConnectorLinkViewmap());
            addViewmap("Realization20", new RealizationLinkViewmap());

            // The key must match the one used in addViewmap so that the satellite labels attach to
            // the same link kind.
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:delegationConnector20", DelegationConnectorLinkViewmap.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Realization20", RealizationLinkViewmap.getSatelliteViewmaps());
            
        }
    }
}
