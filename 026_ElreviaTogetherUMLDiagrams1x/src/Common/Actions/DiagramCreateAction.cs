/*
 * Collects the string constants that identify create and edit actions across the diagram kinds,
 * grouped by the element each action makes. Many element kinds come as a trio: an _IN_PACKAGE
 * name, a FROM_TOOLBOX name whose value ends in _toolbox, and a plain name. Values mostly
 * lowercase the field name behind a leading $, but several differ, so search by value rather than
 * by name. As public const fields, each value is copied into callers at compile time, and another
 * assembly sees a change only after it is rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions 
{
  /// <summary>
  /// The struct has no instance members and only holds constants, read as DiagramCreateAction.NAME.
  /// </summary>
  public struct DiagramCreateAction 
  {
    /// <summary>
    /// The eight diagram kinds follow $create_&lt;kind&gt;_diagram, except that the use case value
    /// spells use_case with an underscore while CREATE_USECASE below uses usecase.
    /// </summary>
    public const string CREATE_CLASS_DIAGRAM = "$create_class_diagram";
    public const string CREATE_USECASE_DIAGRAM = "$create_use_case_diagram";
    public const string CREATE_STATECHART_DIAGRAM = "$create_statechart_diagram";
    public const string CREATE_ACTIVITY_DIAGRAM = "$create_activity_diagram";
    public const string CREATE_COMPONENT_DIAGRAM = "$create_component_diagram";
    public const string CREATE_DEPLOYMENT_DIAGRAM = "$create_deployment_diagram";
    public const string CREATE_COLLABORATION_DIAGRAM = "$create_collaboration_diagram";
    public const string CREATE_SEQUENCE_DIAGRAM = "$create_sequence_diagram";

    /// <summary>
    /// ActionDescriptions and DiagramActionSmallImages use the same field names for the note, note
    /// link, image node and image link entries.
    /// </summary>
    public const string CREATE_NOTE = "$create_note";
    public const string CREATE_NOTE_LINK = "$create_note_link";
    /// <summary>
    /// FROM_TOOLBOX names map to values ending in _toolbox with no from, so $create_note becomes
    /// $create_note_toolbox.
    /// </summary>
    public const string CREATE_NOTE_FROM_TOOLBOX = "$create_note_toolbox";
    public const string CREATE_IMAGE_NODE = "$create_image_node";
    public const string CREATE_IMAGE_POINT = "$create_image_point";
    public const string CREATE_IMAGE_LINK = "$create_image_link";
    public const string CREATE_IMAGE_NODE_FROM_TOOLBOX = "$create_image_node_toolbox";
    /// <summary>
    /// The object pair has no _IN_PACKAGE variant; the FOR_OBJECT group further down is separate
    /// from it.
    /// </summary>
    public const string CREATE_OBJECT = "$create_object";
    public const string CREATE_OBJECT_FROM_TOOLBOX = "$create_object_toolbox";
    /// <summary>
    /// Eight classifier kinds with an _IN_PACKAGE variant; the FROM_TOOLBOX block below lists the
    /// same eight in the same order, which makes gaps easy to spot when one is added.
    /// </summary>
    public const string CREATE_CLASS_IN_PACKAGE = "$create_class_in_package";
    public const string CREATE_SC_ASSOCIATION_CLASS_IN_PACKAGE = "$create_sc_association_class_in_package";
    public const string CREATE_INTERFACE_IN_PACKAGE = "$create_interface_in_package";
    public const string CREATE_STRUCT_IN_PACKAGE = "$create_struct_in_package";
    public const string CREATE_ENUM_IN_PACKAGE = "$create_enum_in_package";
    public const string CREATE_DELEGATE_IN_PACKAGE = "$create_delegate_in_package";
    public const string CREATE_DELEGATE_AS_FUNCTION_IN_PACKAGE = "$create_delegate_as_function_in_package";
    public const string CREATE_MODULE_IN_PACKAGE = "$create_module_in_package";
    public const string CREATE_CLASS_FROM_TOOLBOX = "$create_class_toolbox";
    public const string CREATE_SC_ASSOCIATION_CLASS_FROM_TOOLBOX = "$create_sc_association_class_toolbox";
    public const string CREATE_INTERFACE_FROM_TOOLBOX = "$create_interface_toolbox";
    public const string CREATE_STRUCT_FROM_TOOLBOX = "$create_struct_toolbox";
    public const string CREATE_ENUM_FROM_TOOLBOX = "$create_enum_toolbox";
    public const string CREATE_DELEGATE_FROM_TOOLBOX = "$create_delegate_toolbox";
    public const string CREATE_DELEGATE_AS_FUNCTION_FROM_TOOLBOX = "$create_delegate_as_function_toolbox";
    public const string CREATE_MODULE_FROM_TOOLBOX = "$create_module_toolbox";
    /// <summary>
    /// Plain variants; package appears only here, with no package or toolbox counterpart, and
    /// event, indexer and typedef likewise have plain values only.
    /// </summary>
    public const string CREATE_PACKAGE = "$create_package";
    public const string CREATE_CLASS = "$create_class";
    public const string CREATE_INTERFACE = "$create_interface";
    public const string CREATE_STRUCT = "$create_struct";
    public const string CREATE_ENUM = "$create_enum";
    public const string CREATE_DELEGATE = "$create_delegate";
    public const string CREATE_EVENT = "$create_event";
    public const string CREATE_INDEXER = "$create_indexer";
    public const string CREATE_TYPEDEF = "$create_typedef";
    public const string CREATE_MODULE = "$create_module";
    /// <summary>
    /// The SC-prefixed association class and end link stay distinct from CREATE_ASSOCIATION_CLASS
    /// and CREATE_ASSOCIATION_END_LINK further down; their values differ by the sc_ part.
    /// </summary>
    public const string CREATE_SC_ASSOCIATION_CLASS = "$create_sc_association_class";
    public const string CREATE_SC_ASSOCIATION_END_LINK  = "$create_sc_association_end_link";
    /// <summary>
    /// Constraint has plain, link and toolbox values but no _IN_PACKAGE value.
    /// </summary>
    public const string CREATE_CONSTRAINT = "$create_constraint";
    public const string CREATE_CONSTRAINT_LINK = "$create_constraint_link";
    public const string CREATE_CONSTRAINT_FROM_TOOLBOX = "$create_constraint_toolbox";
    /// <summary>
    /// CREATE_PROCEDURE holds $create_subroutine, so the value does not echo the field name and a
    /// text search for procedure will not find it.
    /// </summary>
    public const string CREATE_OPERATION = "$create_operation";
    public const string CREATE_PROCEDURE = "$create_subroutine";
    public const string CREATE_DELEGATE_AS_FUNCTION = "$create_delegate_as_function";
    public const string CREATE_ATTRIBUTE = "$create_attribute";
    public const string CREATE_PROPERTY = "$create_property";
    public const string CREATE_ENUMVALUE = "$create_enumvalue";
    /// <summary>
    /// The design group repeats the package, toolbox and plain pattern for three kinds, adds a
    /// design package and design members, and at CREATE_DESIGN_CLASS_DIAGRAM a diagram value kept
    /// apart from the eight at the top.
    /// </summary>
    public const string CREATE_DESIGN_CLASS_IN_PACKAGE = "$create_design_class_in_package";
    public const string CREATE_DESIGN_INTERFACE_IN_PACKAGE = "$create_design_interface_in_package";
    public const string CREATE_ASSOCIATION_CLASS_IN_PACKAGE = "$create_association_class_in_package";
    public const string CREATE_DESIGN_CLASS_FROM_TOOLBOX = "$create_design_class_toolbox";
    public const string CREATE_DESIGN_INTERFACE_FROM_TOOLBOX = "$create_design_interface_toolbox";
    public const string CREATE_ASSOCIATION_CLASS_FROM_TOOLBOX = "$create_association_class_toolbox";
    public const string CREATE_DESIGN_PACKAGE = "$create_design_package";
    public const string CREATE_DESIGN_CLASS = "$create_design_class";
    public const string CREATE_DESIGN_INTERFACE = "$create_design_interface";
    public const string CREATE_ASSOCIATION_CLASS = "$create_association_class";
    public const string CREATE_ASSOCIATION_END_LINK  = "$create_association_end_link";
    public const string CREATE_DESIGN_ATTRIBUTE = "$create_design_attribute";
    public const string CREATE_DESIGN_OPERATION = "$create_design_operation";
    public const string CREATE_DESIGN_CONSTRUCTOR = "$create_design_constructor";
    public const string CREATE_DESIGN_CLASS_DIAGRAM = "$create_design_class_diagram";
    /// <summary>
    /// Here the toolbox block precedes the package block, the reverse of the classifier and design
    /// groups; declaration order has no effect on the values.
    /// </summary>
    public const string CREATE_ACTOR_FROM_TOOLBOX = "$create_actor_toolbox";
    public const string CREATE_USECASE_FROM_TOOLBOX = "$create_usecase_toolbox";
    public const string CREATE_SYSTEM_BOUNDARY_FROM_TOOLBOX = "$create_system_boundary_toolbox";
    public const string CREATE_ACTOR_IN_PACKAGE = "$create_actor_in_package";
    public const string CREATE_USECASE_IN_PACKAGE = "$create_usecase_in_package";
    public const string CREATE_SYSTEM_BOUNDARY_IN_PACKAGE = "$create_system_boundary_in_package";
    public const string CREATE_ACTOR = "$create_actor";
    public const string CREATE_USECASE = "$create_usecase";
    public const string CREATE_SYSTEM_BOUNDARY = "$create_system_boundary";
    /// <summary>
    /// UseCaseShape passes this same text as a literal to its extension point compartment rather
    /// than reading this constant, so a change here must be matched there.
    /// </summary>
    public const string CREATE_EXTENSION_POINT = "$create_extension_point";
    /// <summary>
    /// Six state kinds, each with a package, a toolbox and a plain value in three blocks of six.
    /// </summary>
    public const string CREATE_STATE_IN_PACKAGE = "$create_state_in_package";
    public const string CREATE_START_IN_PACKAGE = "$create_start_in_package";
    public const string CREATE_END_IN_PACKAGE = "$create_end_in_package";
    public const string CREATE_HISTORY_IN_PACKAGE = "$create_history_in_package";
    public const string CREATE_HFORK_IN_PACKAGE = "$create_hfork_in_package";
    public const string CREATE_VFORK_IN_PACKAGE = "$create_vfork_in_package";
    public const string CREATE_STATE_FROM_TOOLBOX = "$create_state_toolbox";
    public const string CREATE_START_FROM_TOOLBOX = "$create_start_toolbox";
    public const string CREATE_END_FROM_TOOLBOX = "$create_end_toolbox";
    public const string CREATE_HISTORY_FROM_TOOLBOX = "$create_history_toolbox";
    public const string CREATE_HFORK_FROM_TOOLBOX = "$create_hfork_toolbox";
    public const string CREATE_VFORK_FROM_TOOLBOX = "$create_vfork_toolbox";
    public const string CREATE_STATE = "$create_state";
    public const string CREATE_START = "$create_start";
    public const string CREATE_END = "$create_end";
    public const string CREATE_HISTORY = "$create_history";
    public const string CREATE_HFORK = "$create_hfork";
    public const string CREATE_VFORK = "$create_vfork";
    public const string CREATE_INTERNAL_TRANSITION = "$create_internal_transition";
    public const string CREATE_DEFERRED_EVENT = "$create_deferred_event";
    public const string CREATE_ACTIVITY_IN_PACKAGE = "$create_activity_in_package";
    public const string CREATE_DECISION_IN_PACKAGE = "$create_decision_in_package";
    public const string CREATE_SIGNAL_RECEIPT_IN_PACKAGE = "$create_signal_receipt_in_package";
    public const string CREATE_SIGNAL_SEND_IN_PACKAGE = "$create_signal_send_in_package";
    /// <summary>
    /// The swimlane fields hold values spelled swimline, here and in the toolbox and plain entries,
    /// so copy the value exactly rather than deriving it from the field name.
    /// </summary>
    public const string CREATE_SWIMLANE_IN_PACKAGE = "$create_swimline_in_package";
    public const string CREATE_ACTIVITY_FROM_TOOLBOX = "$create_activity_toolbox";
    public const string CREATE_DECISION_FROM_TOOLBOX = "$create_decision_toolbox";
    public const string CREATE_SIGNAL_RECEIPT_FROM_TOOLBOX = "$create_signal_receipt_toolbox";
    public const string CREATE_SIGNAL_SEND_FROM_TOOLBOX = "$create_signal_send_toolbox";
    public const string CREATE_SWIMLANE_FROM_TOOLBOX = "$create_swimline_toolbox";
    public const string CREATE_ACTIVITY = "$create_activity";
    public const string CREATE_DECISION = "$create_decision";
    public const string CREATE_SIGNAL_RECEIPT = "$create_signal_receipt";
    public const string CREATE_SIGNAL_SEND = "$create_signal_send";
    public const string CREATE_SWIMLANE = "$create_swimline";
    /// <summary>
    /// Component, subsystem and component interface follow the trio pattern, as does node below.
    /// </summary>
    public const string CREATE_COMPONENT_IN_PACKAGE = "$create_component_in_package";
    public const string CREATE_SUBSYSTEM_IN_PACKAGE = "$create_subsystem_in_package";
    public const string CREATE_COMPONENT_INTERFACE_IN_PACKAGE = "$create_component_interface_in_package";
    public const string CREATE_COMPONENT_FROM_TOOLBOX = "$create_component_toolbox";
    public const string CREATE_SUBSYSTEM_FROM_TOOLBOX = "$create_subsystem_toolbox";
    public const string CREATE_COMPONENT_INTERFACE_FROM_TOOLBOX = "$create_component_interface_toolbox";
    public const string CREATE_COMPONENT = "$create_component";
    public const string CREATE_SUBSYSTEM = "$create_subsystem";
    public const string CREATE_COMPONENT_INTERFACE = "$create_component_interface";
    public const string CREATE_NODE_IN_PACKAGE = "$create_node_in_package";
    public const string CREATE_NODE_FROM_TOOLBOX = "$create_node_toolbox";
    public const string CREATE_NODE = "$create_node";
    /// <summary>
    /// Object actor, interaction object and statement block have one value each with no variants.
    /// </summary>
    public const string CREATE_OBJECT_ACTOR = "$create_object_actor";
    public const string CREATE_INTERACTION_OBJECT = "&create_interaction_object";
    public const string CREATE_STATEMENT_BLOCK = "$create_statement_block";
    /// <summary>
    /// The FOR_OBJECT group covers class, interface, struct, module and the two design kinds, with
    /// values ending in _for_object.
    /// </summary>
    public const string CREATE_CLASS_FOR_OBJECT = "$create_class_for_object";
    public const string CREATE_INTERFACE_FOR_OBJECT = "$create_interface_for_object";
    public const string CREATE_STRUCT_FOR_OBJECT = "$create_struct_for_object";
    public const string CREATE_MODULE_FOR_OBJECT = "$create_module_for_object";
    public const string CREATE_DESIGN_CLASS_FOR_OBJECT = "$create_design_class_for_object";
    public const string CREATE_DESIGN_INTERFACE_FOR_OBJECT = "$create_design_interface_for_object";
    /// <summary>
    /// The design group has its own CREATE_DESIGN_CONSTRUCTOR with a separate value from this one.
    /// </summary>
    public const string CREATE_CONSTRUCTOR = "$create_constructor";
    public const string CREATE_STATIC_CONSTRUCTOR = "$create_static_constructor";
    public const string CREATE_DESTRUCTOR = "$create_destructor";
    /// <summary>
    /// The extend and include names map to plural values, $create_extends_link and
    /// $create_includes_link, while the other links keep the field's wording.
    /// </summary>
    public const string CREATE_GENERALIZATION_LINK = "$create_generalization_link";
    public const string CREATE_ASSOCIATION_LINK = "$create_association_link";
    public const string CREATE_DEPENDENCY_LINK = "$create_dependency_link";
    public const string CREATE_SUPPORTS_LINK = "$create_supports_link";
    public const string CREATE_AGGREGATES_LINK = "$create_aggregates_link";
    public const string CREATE_TRANSITION_LINK = "$create_transition_link";
    public const string CREATE_OBJECTFLOW_LINK = "$create_objectflow_link";
    public const string CREATE_COMMUNICATES_LINK = "$create_communicates_link";
    public const string CREATE_EXTEND_LINK = "$create_extends_link";
    public const string CREATE_INCLUDE_LINK = "$create_includes_link";
    /// <summary>
    /// These two values start with $add rather than $create, so matching on the $create_ prefix
    /// would miss them.
    /// </summary>
    public const string ADD_EXTERNAL_PARENT = "$add_external_parent";
    public const string ADD_EXTERNAL_PARENT_TREE = "$add_external_parent_tree";
    /// <summary>
    /// ActionDescriptions names its stretch entry STRETCH_IMAGE_NODE, so pairing fields by name
    /// across the two structs will not match this one.
    /// </summary>
    public const string STRETCH_IMAGE = "$stretch_image";
  }
}
