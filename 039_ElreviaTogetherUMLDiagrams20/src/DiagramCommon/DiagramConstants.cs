using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon
{
    /// <summary>
    /// Registration classes of the UML 2.0 activity diagram and its elements, as the activity
    /// providers and shapes name them.
    /// </summary>
    internal static class DiagramConstants
    {
        public const string UML = "uml20";
        public const int ACTION_ID_PRIORITY_CREATE_20_DIAGRAM = DiagramCreateActionPriorities20.CREATE_ACTIVITY_DIAGRAM_20;

        public const string ACTIVITYDIAGRAM20 = "ActivityDiagram20";
        public const string project = "Project";
        public const string rc_design_namespace20 = "rc:design:Namespace20";
        public const string note = "Note";
        public const string image = "Image Node";

        public const string activity20 = "Activity20";
        public const string activityPartition = "ActivityPartition";
        public const string action20 = "Action20";
        public const string acceptEventAction20 = "AcceptEventAction20";
        public const string acceptTimeEventAction20 = "AcceptTimeEventAction20";
        public const string sendSignalAction20 = "SendSignalAction20";
        public const string activityParameterNode20 = "ActivityParameterNode20";
        public const string initialNode20 = "InitialNode20";
        public const string activityFinalNode20 = "ActivityFinalNode20";
        public const string flowFinalNode20 = "FlowFinalNode20";
        public const string decisionNode20 = "DecisionNode20";
        public const string mergeNode20 = "MergeNode20";
        public const string forkNode20 = "ForkNode20";
        public const string joinNode20 = "JoinNode20";
        public const string anonymousObjectNode20 = "AnonymousObjectNode20";
        public const string centralBufferNode20 = "CentralBufferNode20";
        public const string dataStoreNode20 = "DataStoreNode20";
        public const string inputPin20 = "InputPin20";
        public const string outputPin20 = "OutputPin20";
        public const string valuePin20 = "ValuePin20";
        public const string controlFlow20 = "ControlFlow20";
        public const string objectFlow20 = "ObjectFlow20";
    }
}
