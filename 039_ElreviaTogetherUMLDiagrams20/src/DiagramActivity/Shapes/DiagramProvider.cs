using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramCommon;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    /// <summary>
    /// The viewmaps of the activity diagram 2.0: this part's activity, partition, initial, buffer,
    /// pin and signal shapes; actions and decisions are drawn as the UML 1.x activity and decision.
    /// </summary>
    internal class DiagramProvider : DiagramExtensionProvider
    {
        public DiagramProvider(string group) : base(group)
        {
            addViewmap(DiagramConstants.ACTIVITYDIAGRAM20, new DiagramViewmap());
            addViewmap(DiagramConstants.activity20, new ActivityViewmap());
            addViewmap(DiagramConstants.activityPartition, new ActivityPartitionViewmap());
            addViewmap(DiagramConstants.initialNode20, new InitialViewmap());
            addViewmap(DiagramConstants.centralBufferNode20, new CentralBufferViewmap());
            addViewmap(DiagramConstants.dataStoreNode20, new CentralBufferViewmap());
            addViewmap(DiagramConstants.sendSignalAction20, new SendSignalActionViewmap());
            foreach (string pin in new string[] { DiagramConstants.inputPin20, DiagramConstants.outputPin20, DiagramConstants.valuePin20, DiagramConstants.activityParameterNode20 })
            {
                addViewmap(pin, new PinViewmap());
            }
            foreach (string action in new string[] { DiagramConstants.action20, DiagramConstants.acceptEventAction20, DiagramConstants.acceptTimeEventAction20, DiagramConstants.anonymousObjectNode20 })
            {
                addViewmap(action, new UMLDiagrams1x.DiagramActivity.Shapes.ActivityViewmap());
            }
            foreach (string control in new string[] { DiagramConstants.decisionNode20, DiagramConstants.mergeNode20, DiagramConstants.activityFinalNode20, DiagramConstants.flowFinalNode20, DiagramConstants.forkNode20, DiagramConstants.joinNode20 })
            {
                addViewmap(control, new UMLDiagrams1x.DiagramActivity.Shapes.DecisionViewmap());
            }
            foreach (string flow in new string[] { DiagramConstants.controlFlow20, DiagramConstants.objectFlow20 })
            {
                addViewmap(flow, new UMLDiagrams1x.DiagramActivity.Shapes.ObjectFlowLinkViewmap());
                ViewmapRegistrationUtil.addSatelliteViewmaps(this, flow, UMLDiagrams1x.DiagramActivity.Shapes.ObjectFlowLinkViewmap.getSatelliteViewmaps());
            }
        }
    }
}
