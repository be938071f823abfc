/*
 * Holds integer priority constants for create actions, grouped by what they create into numeric
 * bands: diagrams, composite-structure elements, state-machine elements and activity elements.
 * Every member is a const, so the compiler copies each number into any assembly that reads it, and
 * that assembly keeps the old number until it is rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions
{
    /// <summary>
    /// Has only const members and no instance fields, so an instance carries no data and the values
    /// are read as DiagramCreateActionPriorities20.NAME.
    /// </summary>
    public struct DiagramCreateActionPriorities20
    {
        public const int CREATE_STATECHART_DIAGRAM_20     = 60;
        public const int CREATE_ACTIVITY_DIAGRAM_20       = 70;

        /// <summary>
        /// This band goes from 170 to 174 in steps of 2, then to 175 and 176 in steps of 1. That
        /// leaves only 171 and 173 free inside the range.
        /// </summary>
        public const int CREATE_PORT_20     = 170;
        public const int CREATE_PART_20     = 172;
        public const int CREATE_REFERENCED_PART_20 = 174;
        public const int CREATE_COLLABORATION_20 = 175;
        public const int CREATE_COLLABORATION_OCCURENCE_20 = 176;

        /// <summary>
        /// The state-machine band runs from 1200 to 1240 in steps of 10. The gaps leave nine free
        /// numbers between neighbours.
        /// </summary>
        public const int CREATE_STATE_20 = 1200;
        public const int CREATE_ENTRYPOINT_20 = 1210;
        public const int CREATE_EXITPOINT_20 = 1220;
        public const int CREATE_INITIAL_20 = 1230;
        public const int CREATE_REGION_20 = 1240;
        /// <summary>
        /// The value is 550, far below the 1200 band it is declared with, so the order of
        /// declaration here does not follow numeric order.
        /// </summary>
        public const int CREATE_TRANSITION_LINK_20 = 550;

        /// <summary>
        /// The activity band runs from 910 to 1010 in steps of 5, one step per line, with no gaps
        /// down to CREATE_SEND_SIGNAL_ACTION_20.
        /// </summary>
        public const int CREATE_ACTIVITY_20 = 910;
        public const int CREATE_ACTION_20 = 915;
        public const int CREATE_ACTIVITY_PARAMETER_20 = 920;
        public const int CREATE_ACTIVITY_INITIAL_20 = 925;
        public const int CREATE_ACTIVITY_FINAL_20 = 930;
        public const int CREATE_DESCISION_NODE_20 = 935;
        public const int CREATE_ACTIVITY_MERGE_20 = 940;
        public const int CREATE_ACTIVITY_FORK_20 = 945;
        public const int CREATE_ACTIVITY_JOIN_20 = 950;
        public const int CREATE_ACTIVITY_FLOW_FINAL_20 = 955;
        public const int CREATE_CONTROL_FLOW_LINK_20 = 960;
        public const int CREATE_INPUT_PIN_20 = 965;
        public const int CREATE_OUTPUT_PIN_20 = 970;
        public const int CREATE_VALUE_PIN_20 = 975;
        public const int CREATE_OBJECT_FLOW_LINK_20 = 980;
        public const int CREATE_DATASTORE_20 = 985;
        public const int CREATE_CENTRAL_BUFFER_20 = 990;
        public const int CREATE_INSTANCE_SPECIFICATION_20 = 995;
        public const int CREATE_ACCEPT_EVENT_ACTION_20 = 1000;
        public const int CREATE_ACCEPT_TIME_EVENT_ACTION_20 = 1005;
        public const int CREATE_SEND_SIGNAL_ACTION_20 = 1010;

        /// <summary>
        /// 1012 breaks the step of 5. A new activity value taken by adding 5 to 1010 would be 1015,
        /// which is still unused.
        /// </summary>
        public const int CREATE_OBJECT_NODE_20 = 1012;
    }
}
