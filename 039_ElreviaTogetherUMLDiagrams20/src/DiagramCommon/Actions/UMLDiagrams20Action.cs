/*
 * Defines string identifiers for UML 2.0 create and add actions, and two parallel tables that map
 * diagram kinds to element-group IDs and menu-text keys. Most action IDs follow the form
 * "$create_<element>_20". Many elements have companion IDs that add "_toolbox" or "_in_package"
 * after the "_20" tag, which gives one family of up to three strings per element. Every member is
 * a const string, so its text is copied into calling assemblies at build time. Changing a value
 * therefore takes effect there only after they are rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions
{
    /// <summary>
    /// Holds every action ID as a const string and has no instance state. IDs are grouped by
    /// diagram kind: class-level links, state machine, activity, use case, deployment, component,
    /// class, composite structure, package, interaction and the "_sc_" family. Within a group, a
    /// base ID is usually followed by its "_toolbox" and "_in_package" variants.
    /// </summary>
    public struct DiagramAction20
    {
        /// <summary>
        /// Diagram-creation IDs all end in "_diagram_20". The member CREATE_STATECHART_DIAGRAM has
        /// no "_20" in its name, but its value still ends with "_20".
        /// </summary>
        public const string CREATE_STATECHART_DIAGRAM = "$create_statechart_diagram_20";
        public const string CREATE_ACTIVITY_DIAGRAM_20 = "$create_activity_diagram_20";
        public const string CREATE_USECASE_DIAGRAM_20 = "$create_usecase_diagram_20";
        public const string CREATE_DEPLOYMENT_DIAGRAM_20 = "$create_deployment_diagram_20";
        public const string CREATE_COMPONENT_DIAGRAM_20 = "$create_component_diagram_20";
        public const string CREATE_CLASS_DIAGRAM_20 = "$create_class_diagram_20";
        /// <summary>
        /// The "_sc_" forms differ from their plain counterparts only by the inserted "sc_". For
        /// example, "$create_class_diagram_20" and "$create_sc_class_diagram_20" are separate
        /// strings.
        /// </summary>
        public const string CREATE_SC_CLASS_DIAGRAM_20 = "$create_sc_class_diagram_20";
        public const string CREATE_COMPOSITE_STRUCTURE_DIAGRAM_20 = "$create_composite_structure_diagram_20";
        public const string CREATE_SC_COMPOSITE_STRUCTURE_DIAGRAM_20 = "$create_sc_composite_structure_diagram_20";
        public const string CREATE_SEQUENCE_DIAGRAM_20 = "$create_sequence_diagram_20";
        public const string CREATE_COMMUNICATION_DIAGRAM_20 = "$create_communication_diagram_20";

        /// <summary>
        /// Link IDs end in "_link_20". The association and aggregates links are separate strings
        /// even though both start with "$create_a".
        /// </summary>
        public const string CREATE_GENERALIZATION_LINK = "$create_generalization_link_20";
        public const string CREATE_ASSOCIATION_LINK = "$create_association_link_20";
        public const string CREATE_AGGREGATES_LINK = "$create_aggregates_link_20";
        public const string CREATE_DEPENDENCY_LINK = "$create_dependency_link_20";
        public const string CREATE_REALIZATION_LINK = "$create_realization_link_20";

        public const string CREATE_PROPERTY = "$create_property_20";

        /// <summary>
        /// This shows the three-way family in full. "$create_association_class_20" is the base, and
        /// adding "_in_package" or "_toolbox" after "_20" gives the other two members.
        /// </summary>
        public const string CREATE_ASSOCIATION_CLASS_IN_PACKAGE = "$create_association_class_20_in_package";
        public const string CREATE_ASSOCIATION_CLASS_FROM_TOOLBOX = "$create_association_class_20_toolbox";
        public const string CREATE_ASSOCIATION_CLASS = "$create_association_class_20";
        public const string CREATE_ASSOCIATION_END_LINK = "$create_association_end_20";
        /// <summary>
        /// These end in "_1x" rather than "_20". For example, "$create_association_link_1x" and
        /// "$create_association_link_20" are different strings and never match each other.
        /// </summary>
        public const string CREATE_ASSOCIATION_LINK_1X = "$create_association_link_1x";
        public const string CREATE_GENERALIZATION_LINK_1X = "$create_generalization_link_1x";
        public const string CREATE_DEPENDENCY_LINK_1X = "$create_dependency_link_1x";

        /// <summary>
        /// State-machine IDs mostly come in base/"_toolbox" pairs. Only the state machine itself
        /// also has an "_in_package" form. Internal transition, region and transition link have a
        /// base form only.
        /// </summary>
        public const string CREATE_STATE_MACHINE_IN_PACKAGE  = "$create_state_machine_20_in_package";
        public const string CREATE_STATE_MACHINE_FROM_TOOLBOX   = "$create_state_machine_20_toolbox";
        public const string CREATE_INTERNAL_TRANSITION   = "$create_internal_transition_20";
        public const string CREATE_STATE  = "$create_state_20";
        public const string CREATE_STATE_FROM_TOOLBOX   = "$create_state_20_toolbox";
        public const string CREATE_STATE_MACHINE  = "$create_state_machine_20";
        public const string CREATE_ENTRYPOINT  = "$create_entrypoint_20";
        public const string CREATE_ENTRYPOINT_FROM_TOOLBOX  = "$create_entrypoint_20_toolbox";
        public const string CREATE_EXITPOINT  = "$create_exitpoint_20";
        public const string CREATE_EXITPOINT_FROM_TOOLBOX  = "$create_exitpoint_20_toolbox";
        /// <summary>
        /// References to entry and exit points get their own IDs. They are built by inserting
        /// "_reference" before "_20", so "$create_entrypoint_20" and
        /// "$create_entrypoint_reference_20" are distinct.
        /// </summary>
        public const string CREATE_ENTRYPOINT_REFERENCE  = "$create_entrypoint_reference_20";
        public const string CREATE_ENTRYPOINT_REFERENCE_FROM_TOOLBOX  = "$create_entrypoint_reference_20_toolbox";
        public const string CREATE_EXITPOINT_REFERENCE  = "$create_exitpoint_reference_20";
        public const string CREATE_EXITPOINT_REFERENCE_FROM_TOOLBOX  = "$create_exitpoint_reference_20_toolbox";
        public const string CREATE_REGION  = "$create_region_20";
        public const string CREATE_INITIAL  = "$create_initial_20";
        public const string CREATE_INITIAL_FROM_TOOLBOX  = "$create_initial_20_toolbox";
        public const string CREATE_FINAL  = "$create_final_20";
        public const string CREATE_FINAL_FROM_TOOLBOX  = "$create_final_20_toolbox";
        public const string CREATE_TERMINATE  = "$create_terminate_20";
        public const string CREATE_TERMINATE_FROM_TOOLBOX  = "$create_terminate_20_toolbox";
        public const string CREATE_DEEP_HISTORY  = "$create_deep_history_20";
        public const string CREATE_DEEP_HISTORY_FROM_TOOLBOX  = "$create_deep_history_20_toolbox";
        public const string CREATE_SHALLOW_HISTORY  = "$create_shallow_history_20";
        public const string CREATE_SHALLOW_HISTORY_FROM_TOOLBOX  = "$create_shallow_history_20_toolbox";
        /// <summary>
        /// The state-machine fork and join IDs have no "_node". They are "$create_fork_20" and
        /// "$create_join_20", while the activity ones further down are "$create_fork_node_20" and
        /// "$create_join_node_20", so the two diagram kinds never share these IDs.
        /// </summary>
        public const string CREATE_FORK = "$create_fork_20";
        public const string CREATE_FORK_FROM_TOOLBOX    = "$create_fork_20_toolbox";
        public const string CREATE_JOIN = "$create_join_20";
        public const string CREATE_JOIN_FROM_TOOLBOX    = "$create_join_20_toolbox";
        public const string CREATE_CHOICE = "$create_choice_20";
        public const string CREATE_CHOICE_FROM_TOOLBOX  = "$create_choice_20_toolbox";
        public const string CREATE_JUNCTION = "$create_junction_20";
        public const string CREATE_JUNCTION_FROM_TOOLBOX    = "$create_junction_20_toolbox";
        public const string CREATE_TRANSITION_LINK  = "$create_transition_link_20";

        /// <summary>
        /// Activity elements start with the package and toolbox forms for activities and instance
        /// specifications. The base forms of these appear afterwards.
        /// </summary>
        public const string CREATE_ACTIVITY_IN_PACKAGE = "$create_activity_20_in_package";
        public const string CREATE_INSTANCE_SPECIFICATION_IN_PACKAGE = "$create_instance_specification_20_in_package";
        public const string CREATE_ACTIVITY_FROM_TOOLBOX = "$create_activity_20_toolbox";
        public const string CREATE_INSTANCE_SPECIFICATION_FROM_TOOLBOX = "$create_instance_specification_20_toolbox";
        public const string CREATE_ACTIVITY = "$create_activity_20";
        public const string CREATE_ACTION = "$create_action_20";
        public const string CREATE_ACTION_FROM_TOOLBOX = "$create_action_20_toolbox";
        /// <summary>
        /// The horizontal and vertical partition IDs embed the direction before "_20". The plain
        /// "$create_activity_partition_20" declared further down is yet another distinct string.
        /// </summary>
        public const string CREATE_ACTIVITY_PARTITION_H = "$create_activity_partition_horizontal_20";
        public const string CREATE_ACTIVITY_PARTITION_V = "$create_activity_partition_vertical_20";
        public const string CREATE_ACTIVITY_SUB_PARTITION = "$create_activity_subpartition_20";
        /// <summary>
        /// The value is split across two lines, but it is one const string.
        /// </summary>
        public const string CREATE_ACTIVITY_SUB_PARTITION_FROM_TOOLBOX = 
            "$create_activity_subpartition_20_toolbox";
        public const string CREATE_ACTIVITY_PARAMETER = "$create_activity_parameter_20";
        public const string CREATE_ACTIVITY_PARAMETER_FROM_TOOLBOX = "$create_activity_parameter_20_toolbox";
        /// <summary>
        /// Activity initial and final IDs carry "_node". For example, the activity initial is
        /// "$create_initial_node_20", while the state-machine initial is "$create_initial_20".
        /// </summary>
        public const string CREATE_ACTIVITY_INITIAL = "$create_initial_node_20";
        public const string CREATE_ACTIVITY_INITIAL_FROM_TOOLBOX = "$create_initial_node_20_toolbox";
        public const string CREATE_ACTIVITY_FINAL = "$create_activity_final_node_20";
        public const string CREATE_ACTIVITY_FINAL_FROM_TOOLBOX = "$create_activity_final_node_20_toolbox";
        public const string CREATE_ACTIVITY_DECISION = "$create_decision_node_20";
        public const string CREATE_ACTIVITY_DECISION_FROM_TOOLBOX = "$create_decision_node_20_toolbox";
        public const string CREATE_ACTIVITY_MERGE = "$create_merge_node_20";
        public const string CREATE_ACTIVITY_MERGE_FROM_TOOLBOX = "$create_merge_node_20_toolbox";
        public const string CREATE_ACTIVITY_FORK = "$create_fork_node_20";
        public const string CREATE_ACTIVITY_FORK_FROM_TOOLBOX = "$create_fork_node_20_toolbox";
        public const string CREATE_ACTIVITY_JOIN = "$create_join_node_20";
        public const string CREATE_ACTIVITY_JOIN_FROM_TOOLBOX = "$create_join_node_20_toolbox";
        public const string CREATE_ACTIVITY_FLOW_FINAL = "$create_flow_final_node_20";
        public const string CREATE_ACTIVITY_FLOW_FINAL_FROM_TOOLBOX = "$create_flow_final_node_20_toolbox";
        /// <summary>
        /// The control-flow value ends in "_control_flow_20" with no "_link", even though the
        /// member name ends in LINK. The object-flow value further down does contain "_link".
        /// </summary>
        public const string CREATE_CONTROL_FLOW_LINK = "$create_control_flow_20";
        public const string CREATE_INPUT_PIN = "$create_input_pin_20";
        public const string CREATE_INPUT_PIN_FROM_TOOLBOX = "$create_input_pin_20_toolbox";
        public const string CREATE_OUTPUT_PIN = "$create_output_pin_20";
        public const string CREATE_OUTPUT_PIN_FROM_TOOLBOX = "$create_output_pin_20_toolbox";
        public const string CREATE_VALUE_PIN = "$create_value_pin_20";
        public const string CREATE_VALUE_PIN_FROM_TOOLBOX = "$create_value_pin_20_toolbox";
        public const string CREATE_OBJECT_FLOW_LINK = "$create_object_flow_link_20";
        public const string CREATE_DATASTORE = "$create_datastore_node_20";
        public const string CREATE_DATASTORE_FROM_TOOLBOX = "$create_datastore_node_20_toolbox";
        public const string CREATE_CENTRAL_BUFFER = "$create_central_buffer_node_20";
        public const string CREATE_CENTRAL_BUFFER_FROM_TOOLBOX = "$create_central_buffer_node_20_toolbox";
        public const string CREATE_INSTANCE_SPECIFICATION = "$create_instance_specification_20";
        public const string CREATE_SLOT = "$create_slot_20";
        public const string CREATE_SLOT_FROM_TOOLBOX = "$create_slot_20_toolbox";
        /// <summary>
        /// These four values and the send-signal pair start with no "$", unlike most IDs here. The
        /// "_toolbox" form is still the base value with "_toolbox" appended, for example
        /// "create_accept_event_action_20_toolbox".
        /// </summary>
        public const string CREATE_ACCEPT_EVENT_ACTION = "create_accept_event_action_20";
        public const string CREATE_ACCEPT_EVENT_ACTION_FROM_TOOLBOX = "create_accept_event_action_20_toolbox";
        public const string CREATE_ACCEPT_TIME_EVENT_ACTION = "create_accept_time_event_action_20";
        public const string CREATE_ACCEPT_TIME_EVENT_ACTION_FROM_TOOLBOX = "create_accept_time_event_action_20_toolbox";
        /// <summary>
        /// The value has "action20" with no underscore before the version tag. Its "_toolbox"
        /// variant is built on that same base text.
        /// </summary>
        public const string CREATE_SEND_SIGNAL_ACTION = "create_send_signal_action20";
        public const string CREATE_SEND_SIGNAL_ACTION_FROM_TOOLBOX = "create_send_signal_action20_toolbox";
        public const string CREATE_ACTIVITY_PARTITION_20 = "$create_activity_partition_20";
        public const string CREATE_LINK_EXCEPTION_HANDLER_20 = "$create_link_exception_handler_20";
        public const string CREATE_EXPANSION_REGION_20 = "$create_expansion_region_20";

        /// <summary>
        /// Expansion, loop, parameter, structured-node, variable and exception-input IDs have a
        /// base form only, with no "_toolbox" or "_in_package" companion.
        /// </summary>
        public const string CREATE_EXPANSION_NODE_20 = "$create_expansion_node_20";
        public const string CREATE_INTERUPTABLE_ACTIVITY_REGION_20 = "$create_interuptable_activity_region_20";
        public const string CREATE_LOOP_NODE_20 = "$create_loop_node_20";
        public const string CREATE_LOOP_BODY_20 = "$create_loop_body_20";
        public const string CREATE_LOOP_TEST_20 = "$create_loop_test_20";
        public const string CREATE_LOOP_SETUP_20 = "$create_loop_setup_20";
        /// <summary>
        /// This is the one object-node pair here: the base ID plus the same text with "_toolbox"
        /// appended.
        /// </summary>
        public const string CREATE_OBJECT_NODE_20 = "$create_object_node_20";
        public const string CREATE_OBJECT_NODE_20_FROM_TOOLBOX = "$create_object_node_20_toolbox";
        public const string CREATE_PARAMETER_PIN_20 = "$create_aparameter_20";
        public const string CREATE_PARAMETER_SET_20 = "$create_parameter_set_20";
        public const string CREATE_STRUCTURED_ACTIVITY_NODE_20 = "$create_structured_activity_node_20";
        public const string CREATE_VARIABLE_20 = "$create_variable_20";
        public const string CREATE_EXCEPTION_INPUT_20 = "$create_exception_input_20";
        /// <summary>
        /// Subject, actor and use case each have all three forms, declared as a block of
        /// "_in_package", then "_toolbox", then base. Extension point and the two links have a base
        /// form only.
        /// </summary>
        public const string CREATE_SUBJECT_IN_PACKAGE = "$create_subject_20_in_package";
        public const string CREATE_ACTOR_IN_PACKAGE = "$create_actor_20_in_package";
        public const string CREATE_USECASE_IN_PACKAGE = "$create_usecase_20_in_package";
        public const string CREATE_SUBJECT_FROM_TOOLBOX = "$create_subject_20_toolbox";
        public const string CREATE_ACTOR_FROM_TOOLBOX = "$create_actor_20_toolbox";
        public const string CREATE_USECASE_FROM_TOOLBOX = "$create_usecase_20_toolbox";
        public const string CREATE_SUBJECT = "$create_subject_20";
        public const string CREATE_ACTOR = "$create_actor_20";
        public const string CREATE_USECASE = "$create_usecase_20";
        public const string CREATE_EXTENSION_POINT = "$create_extension_point_20";
        public const string CREATE_EXTENDS_LINK = "$create_extends_link_20";
        public const string CREATE_INCLUDES_LINK = "$create_includes_link_20";

        /// <summary>
        /// Node, device, execution environment, artifact and deployment specification each have all
        /// three forms, declared by form and not by element. The three deployment-diagram link IDs
        /// follow them.
        /// </summary>
        public const string CREATE_NODE_IN_PACKAGE = "$create_node_20_in_package";
        public const string CREATE_DEVICE_IN_PACKAGE = "$create_device_20_in_package";
        public const string CREATE_EXECUTION_ENVIRONMENT_IN_PACKAGE = "$create_execution_environment_20_in_package";
        public const string CREATE_ARTIFACT_IN_PACKAGE = "$create_artifact_20_in_package";
        public const string CREATE_DEPLOYMENT_SPECIFICATION_IN_PACKAGE = "$create_deployment_specification_20_in_package";
        public const string CREATE_NODE_FROM_TOOLBOX = "$create_node_20_toolbox";
        public const string CREATE_DEVICE_FROM_TOOLBOX = "$create_device_20_toolbox";
        public const string CREATE_EXECUTION_ENVIRONMENT_FROM_TOOLBOX = "$create_execution_environment_20_toolbox";
        public const string CREATE_ARTIFACT_FROM_TOOLBOX = "$create_artifact_20_toolbox";
        public const string CREATE_DEPLOYMENT_SPECIFICATION_FROM_TOOLBOX = "$create_deployment_specification_20_toolbox";
        public const string CREATE_NODE = "$create_node_20";
        public const string CREATE_DEVICE = "$create_device_20";
        public const string CREATE_EXECUTION_ENVIRONMENT = "$create_execution_environment_20";
        public const string CREATE_ARTIFACT = "$create_artifact_20";
        public const string CREATE_DEPLOYMENT_SPECIFICATION = "$create_deployment_specification_20";
        public const string CREATE_DEPLOYMENT_LINK = "$create_deployment_link_20";
        public const string CREATE_COMMUNICATION_PATH_LINK = "$create_communication_path_link_20";
        public const string CREATE_MANIFESTATION_LINK = "$create_manifestation_link_20";

        /// <summary>
        /// Component has all three forms. Subsystem, the links and the connector IDs have a base
        /// form only, and port has a base/"_toolbox" pair.
        /// </summary>
        public const string CREATE_COMPONENT_IN_PACKAGE = "$create_component_20_in_package";
        public const string CREATE_COMPONENT_FROM_TOOLBOX =	"$create_component_20_toolbox";
        public const string CREATE_COMPONENT = "$create_component_20";
        public const string CREATE_SUBSYSTEM = "$create_subsystem_20";
        public const string CREATE_PORT = "$create_port_20";
        public const string CREATE_PORT_FROM_TOOLBOX = "$create_port_20_toolbox";
        public const string CREATE_DELEGATION_CONNECTOR_LINK = "$create_delegation_connector_link_20";
        public const string CREATE_CONNECTOR_LINK = "$create_connector_link_20";
        public const string CREATE_REQUIRED_INTERFACE_LINK = "$create_required_interface_link_20";
        public const string CREATE_PROVIDED_INTERFACE_LINK = "$create_provided_interface_link_20";

        /// <summary>
        /// Class, interface, enumeration and data type each have "_in_package", "_toolbox" and base
        /// forms. In the values, data type is written "datatype" with no underscore.
        /// </summary>
        public const string CREATE_CLASS_IN_PACKAGE	= "$create_class_20_in_package";
        public const string CREATE_INTERFACE_IN_PACKAGE	= "$create_interface_20_in_package";
        public const string CREATE_ENUMERATION_IN_PACKAGE = "$create_enumeration_20_in_package";
        public const string CREATE_DATA_TYPE_IN_PACKAGE = "$create_datatype_20_in_package";
        public const string CREATE_CLASS_FROM_TOOLBOX = "$create_class_20_toolbox";
        public const string CREATE_INTERFACE_FROM_TOOLBOX = "$create_interface_20_toolbox";
        public const string CREATE_ENUMERATION_FROM_TOOLBOX = "$create_enumeration_20_toolbox";
        public const string CREATE_DATA_TYPE_FROM_TOOLBOX = "$create_datatype_20_toolbox";
        public const string CREATE_CLASS = "$create_class_20";
        public const string CREATE_INTERFACE = "$create_interface_20";
        public const string CREATE_ATTRIBUTE = "$create_attribute_20";
        public const string CREATE_OPERATION = "$create_operation_20";
        public const string CREATE_CONSTRUCTOR = "$create_constructor_20";
        public const string CREATE_ENUMERATION	= "$create_enumeration_20";
        public const string CREATE_ENUMERATION_LITERAL = "$create_enumeration_literal_20";
        public const string CREATE_DATA_TYPE = "$create_datatype_20";
        /// <summary>
        /// "$add_" IDs parallel the "$create_" ones for the same elements. For example,
        /// "$add_attribute_20" and "$create_attribute_20" are separate actions.
        /// </summary>
        public const string ADD_ATTRIBUTE = "$add_attribute_20";
        public const string ADD_OPERATION = "$add_operation_20";
        public const string ADD_CONSTRUCTOR = "$add_constructor_20";
        public const string ADD_CLASS = "$add_class_20";
        public const string ADD_INTERFACE = "$add_interface_20";
        public const string ADD_ENUMERATION = "$add_enumeration_20";
        public const string ADD_ENUMERATION_LITERAL = "$add_enumeration_literal_20";
        public const string ADD_DATA_TYPE = "$add_datatype_20";

        /// <summary>
        /// Collaboration and collaboration occurrence both have three forms. Part and referenced
        /// part have base/"_toolbox" pairs, and the two links have a base form only.
        /// </summary>
        public const string CREATE_COLLABORATION_IN_PACKAGE = "$create_collaboration_20_in_package";
        public const string CREATE_COLLABORATION_OCCURENCE_IN_PACKAGE =	"$create_collaboration _occurence_20_in_package";
        public const string CREATE_COLLABORATION_FROM_TOOLBOX = "$create_collaboration_20_toolbox";
        public const string CREATE_COLLABORATION_OCCURENCE_FROM_TOOLBOX =	"$create_collaboration _occurence_20_toolbox";
        public const string CREATE_COLLABORATION = "$create_collaboration_20";
        public const string CREATE_COLLABORATION_OCCURENCE = "$create_collaboration _occurence_20";
        public const string CREATE_PART = "$create_part_20";
        public const string CREATE_PART_FROM_TOOLBOX = "$create_part_20_toolbox";
        public const string CREATE_REFERENCED_PART = "$create_referenced_part_20";
        public const string CREATE_REFERENCED_PART_FROM_TOOLBOX = "$create_referenced_part_20_toolbox";
        public const string CREATE_ROLE_BINDING_LINK = "$create_role_binding_link_20";
        public const string CREATE_COLLABORATION_ROLE_LINK = "$create_collaboration_role_link_20";

        /// <summary>
        /// Package has a base/"_toolbox" pair with no "_in_package" form.
        /// </summary>
        public const string CREATE_PACKAGE = "$create_package_20";
        public const string CREATE_PACKAGE_FROM_TOOLBOX = "$create_package_20_toolbox";

        /// <summary>
        /// Interaction has "_in_package" and base forms, with no "_toolbox" form.
        /// </summary>
        public const string CREATE_INTERACTION_IN_PACKAGE = "$create_interaction_20_in_package";
        public const string CREATE_INTERACTION = "$create_interaction_20";

        /// <summary>
        /// "_sc_" IDs follow "$create_sc_&lt;element&gt;_20" and have no "_toolbox" or
        /// "_in_package" variants.
        /// </summary>
        public const string CREATE_SC_PACKAGE = "$create_sc_package_20";
        public const string CREATE_SC_CLASS = "$create_sc_class_20";
        public const string CREATE_SC_INTERFACE = "$create_sc_interface_20";
        public const string CREATE_SC_STRUCT = "$create_sc_struct_20";
        public const string CREATE_SC_ENUM = "$create_sc_enum_20";
        public const string CREATE_SC_DELEGATE = "$create_sc_delegate_20";
        public const string CREATE_SC_DELEGATE_AS_FUNCTION = "$create_sc_delegate_as_function_20";
        public const string CREATE_SC_OPERATION = "$create_sc_operation_20";
        public const string CREATE_SC_CONSTRUCTOR = "$create_sc_constructor_20";
        public const string CREATE_SC_DESTRUCTOR = "$create_sc_destructor_20";
        public const string CREATE_SC_PROPERTY = "$create_sc_property_20";
        public const string CREATE_SC_ATTRIBUTE = "$create_sc_attribute_20";
        public const string CREATE_SC_EVENT = "$create_sc_event_20";
        public const string CREATE_SC_ENUM_VALUE = "$create_sc_enum_value_20";
        public const string CREATE_SC_INDEXER = "$create_sc_indexer_20";
        public const string CREATE_SC_STATIC_CONSTRUCTOR = "$create_sc_static_constructor_20";

        public const string SELECT_CLASS_IN_MODEL_VIEW = "$select_class_in_model_view20";

        /// <summary>
        /// Unlike the "$add_" IDs above, these start with no "$". The indexer value also has no
        /// underscore before "20".
        /// </summary>
        public const string ADD_SC_OPERATION = "add_sc_operation_20";
        public const string ADD_SC_ATTRIBUTE = "add_sc_attribute_20";
        public const string ADD_SC_PROPERTY = "add_sc_property_20";
        public const string ADD_SC_CONSTRUCTOR = "add_sc_constructor_20";
        public const string ADD_SC_EVENT = "add_sc_event_20";
        public const string ADD_SC_INDEXER = "add_sc_indexer20";

        public const string CREATE_SC_MODULE = "$create_sc_module_20";
        public const string CREATE_SC_PROCEDURE = "$create_sc_procedure_20";
    }

    /// <summary>
    /// Lists one element-group ID per diagram kind, eight in all, each of the form
    /// "$diagram.&lt;kind&gt;20.elements". DiagramElements20GroupMenuItemText lists the same eight
    /// kinds in the same order.
    /// </summary>
    public struct DiagramElements20Group
    {
        public const string ACTIVITY_DIAGRAM_ELEMENTS = "$diagram.activity20.elements";
        public const string STATE_MACHINE_DIAGRAM_ELEMENTS = "$diagram.state_machine20.elements";
        public const string COMPONENET_DIAGRAM_ELEMENTS = "$diagram.component20.elements";
        public const string COMPOSITE_STRUCTURE_DIAGRAM_ELEMENTS = "$diagram.composite_structure20.elements";
        public const string CLASS_DIAGRAM_ELEMENTS = "$diagram.class20.elements";
        public const string USECASE_DIAGRAM_ELEMENTS = "$diagram.usecase20.elements";
        public const string INTERACTION_DIAGRAM_ELEMENTS = "$diagram.interaction20.elements";
        public const string DEPLOYMENT_DIAGRAM_ELEMENTS = "$diagram.deployment20.elements";
    }

    /// <summary>
    /// Internal struct, so these menu-text keys can be read only inside this assembly even though
    /// the members are public. A key cannot be derived from its group ID by swapping the prefix:
    /// the use-case group is "$diagram.usecase20.elements" but its key is
    /// "menu_text_diagram.use_case20.elements", so the two tables must be kept in step by hand.
    /// </summary>
    internal struct DiagramElements20GroupMenuItemText
    {
        public const string ACTIVITY_DIAGRAM_ELEMENTS = "menu_text_diagram.activity20.elements";
        public const string STATE_MACHINE_DIAGRAM_ELEMENTS = "menu_text_diagram.state_machine20.elements";
        public const string COMPONENT_DIAGRAM_ELEMENTS = "menu_text_diagram.component20.elements";
        public const string COMPOSITE_STRUCTURE_DIAGRAM_ELEMENTS = "menu_text_diagram.composite_structure20.elements";
        public const string CLASS_DIAGRAM_ELEMENTS = "menu_text_diagram.class20.elements";
        public const string USE_CASE_DIAGRAM_ELEMENTS = "menu_text_diagram.use_case20.elements";
        public const string INTERACTION_DIAGRAM_ELEMENTS = "menu_text_diagram.interaction20.elements";
        public const string DEPLOYMENT_DIAGRAM_ELEMENTS = "menu_text_diagram.deployment20.elements";
    }
}
