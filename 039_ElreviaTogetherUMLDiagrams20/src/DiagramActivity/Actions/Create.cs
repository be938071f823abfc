using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Actions
{
    /// <summary>
    /// Action and group ids of the activity diagram 2.0 provider; they point at the shared ids.
    /// A link's group id is its create-link action id, so the link-end node actions
    /// ("link id" + "node id") sit under the link's tool.
    /// </summary>
    internal static class Create
    {
        public const string GROUP = DiagramActionGroup.CREATE;
        public const string Group_Activity_Activity20_Elements = DiagramElements20Group.ACTIVITY_DIAGRAM_ELEMENTS;
        public const string Group_ControlFlow = DiagramAction20.CREATE_CONTROL_FLOW_LINK;
        public const string Group_Activity_ObjectFlowLink = DiagramAction20.CREATE_OBJECT_FLOW_LINK;

        public const string ActivityDiagram20 = DiagramAction20.CREATE_ACTIVITY_DIAGRAM_20;
        public const string Delete = StandardAction.DELETE;
        public const string DeleteFromView = DiagramAction.DELETE_FROM_VIEW;

        public const string Activity20 = DiagramAction20.CREATE_ACTIVITY;
        public const string Activity20_In_Package = DiagramAction20.CREATE_ACTIVITY_IN_PACKAGE;
        public const string Activity20_Toolbox = DiagramAction20.CREATE_ACTIVITY_FROM_TOOLBOX;
        public const string Action20 = DiagramAction20.CREATE_ACTION;
        public const string Action20_Toolbox = DiagramAction20.CREATE_ACTION_FROM_TOOLBOX;
        public const string ActivityParameterNode20 = DiagramAction20.CREATE_ACTIVITY_PARAMETER;
        public const string ActivityParameterNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_PARAMETER_FROM_TOOLBOX;
        public const string InitialNode20 = DiagramAction20.CREATE_ACTIVITY_INITIAL;
        public const string InitialNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_INITIAL_FROM_TOOLBOX;
        public const string ActivityFinalNode20 = DiagramAction20.CREATE_ACTIVITY_FINAL;
        public const string ActivityFinalNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_FINAL_FROM_TOOLBOX;
        public const string FlowFinalNode20 = DiagramAction20.CREATE_ACTIVITY_FLOW_FINAL;
        public const string FlowFinalNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_FLOW_FINAL_FROM_TOOLBOX;
        public const string DecisionNode20 = DiagramAction20.CREATE_ACTIVITY_DECISION;
        public const string DecisionNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_DECISION_FROM_TOOLBOX;
        public const string MergeNode20 = DiagramAction20.CREATE_ACTIVITY_MERGE;
        public const string MergeNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_MERGE_FROM_TOOLBOX;
        public const string ForkNode20 = DiagramAction20.CREATE_ACTIVITY_FORK;
        public const string ForkNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_FORK_FROM_TOOLBOX;
        public const string JoinNode20 = DiagramAction20.CREATE_ACTIVITY_JOIN;
        public const string JoinNode20_Toolbox = DiagramAction20.CREATE_ACTIVITY_JOIN_FROM_TOOLBOX;
        public const string InputPin20 = DiagramAction20.CREATE_INPUT_PIN;
        public const string InputPin20_Toolbox = DiagramAction20.CREATE_INPUT_PIN_FROM_TOOLBOX;
        public const string OutputPin20 = DiagramAction20.CREATE_OUTPUT_PIN;
        public const string OutputPin20_Toolbox = DiagramAction20.CREATE_OUTPUT_PIN_FROM_TOOLBOX;
        public const string ValuePin20 = DiagramAction20.CREATE_VALUE_PIN;
        public const string ValuePin20_Toolbox = DiagramAction20.CREATE_VALUE_PIN_FROM_TOOLBOX;
        public const string ObjectNode20 = DiagramAction20.CREATE_OBJECT_NODE_20;
        public const string ObjectNode20_Toolbox = DiagramAction20.CREATE_OBJECT_NODE_20_FROM_TOOLBOX;
        public const string CentralBufferNode20 = DiagramAction20.CREATE_CENTRAL_BUFFER;
        public const string CentralBufferNode20_Toolbox = DiagramAction20.CREATE_CENTRAL_BUFFER_FROM_TOOLBOX;
        public const string DataStoreNode20 = DiagramAction20.CREATE_DATASTORE;
        public const string DataStoreNode20_Toolbox = DiagramAction20.CREATE_DATASTORE_FROM_TOOLBOX;
        public const string ActivityPartition_h = DiagramAction20.CREATE_ACTIVITY_PARTITION_H;
        public const string ActivityPartition_v = DiagramAction20.CREATE_ACTIVITY_PARTITION_V;
        public const string ActivitySubPartition = DiagramAction20.CREATE_ACTIVITY_SUB_PARTITION;
        public const string ActivitySubPartition_Toolbox = DiagramAction20.CREATE_ACTIVITY_SUB_PARTITION + "_toolbox";
        public const string ControlFlow20 = DiagramAction20.CREATE_CONTROL_FLOW_LINK;
        public const string ObjectFlow20 = DiagramAction20.CREATE_OBJECT_FLOW_LINK;
    }

    /// <summary>Shared action ids under the names the activity provider uses.</summary>
    internal static class Utils
    {
        internal static class Actions
        {
            public const string IDS_CUT = StandardAction.CUT;
            public const string IDS_COPY = StandardAction.COPY;
            public const string IDS_PASTE = StandardAction.PASTE;
            public const string IDS_ADD_AS_SHORTCUT = StandardAction.ADD_AS_SHORTCUT;
            public const string IDS_OPEN_DIAGRAM = StandardAction.OPEN_DIAGRAM;
            public const string IDS_SHOW_ELEMENTS_ON_DIAGRAM = StandardAction.SHOW_ELEMENT_ON_DIAGRAM;
            public const string IDS_RENAME = StandardAction.RENAME_ELEMENT;
            public const string IDS_SELECT_IN_MODEL_VIEW = StandardAction.SELECT_ELEMENT_IN_MODEL_VIEW;
            public const string IDS_EDIT_CUSTOM_PROPERTIES = "$edit_custom_properties";
            public const string IDS_HIDE = DiagramAction.HIDE;
            public const string IDS_NAVIGATE_TO_ELEMENT = DiagramAction.NAVIGATE_TO_ELEMENT;
            public const string IDS_SELECT_ALL = DiagramAction.SELECT_ALL;
            public const string IDS_UPDATE_DIAGRAM = DiagramAction.UPDATE_DIAGRAM;
        }
    }
}
