using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon
{
    /// <summary>
    /// Registration classes, diagram ids, action ids and resource keys the UML 2.0 class and
    /// package diagram providers name; the action ids point at the shared ids.
    /// </summary>
    internal static class CommonConstants
    {
        // diagrams and the generation (the project's "$profile") they belong to
        public const string CLASS_DIAGRAM_CONTENT_ID = "rc:Design Class Diagram 20";
        public const string PACKAGE_DIAGRAM_CONTENT_ID = "rc:Design Package Diagram 20";
        public const string UML_GENERATION_ID = "uml20";

        // registration classes
        public const string PROJECT_20_ID = "Project";
        public const string NAMESPACE_20_ID = "rc:design:Namespace20";
        public const string CLASS_20_ID = "rc:design:Class20";
        public const string ASSOCIATION_CLASS_20_ID = "rc:design:AssociationClass20";
        public const string ASSOCIATION_CLASS_LINK_ASPECT_20_ID = "rc:design:AssociationClassLinkAspect20";
        public const string ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID = "rc:design:AssociationClassConnectorAspect20";
        public const string INTERFACE_20_ID = "rc:design:Interface20";
        public const string DATA_TYPE_20_ID = "DataType";
        public const string ENUMERATION_20_ID = "Enumeration";
        public const string ENUMERATION_LITERAL_20_ID = "EnumerationLiteral";
        public const string INST_SPEC_20_ID = "InstanceSpecification20";
        public const string SLOT_20_ID = "Slot20";
        public const string PORT_20_ID = "Port20";
        public const string ATTRIBUTE_20_ID = "rc:design:Attribute20";
        public const string OPERATION_20_ID = "rc:design:Operation20";
        public const string CONSTRUCTOR_20_ID = "rc:design:Constructor20";
        public const string CONSTRAINT_ID = "Constraint";
        public const string CONSTRAINT_LINK_ID = "ConstraintLink";
        public const string NOTE_ID = "Note";
        public const string IMAGE_NODE_ID = "Image Node";
        public const string GENERALIZATION_LINK_20_ID = "Generalization20";
        public const string ASSOCIATION_LINK_20_ID = "KernelAssociation20";
        public const string ASSOCIATION_END_20_ID = "rc:design:association_end_20";
        public const string DEPENDENCY_LINK_20_ID = "Dependency20";
        public const string IMPLEMENTATION_LINK_20_ID = "Implementation20";
        public const string INSTANTIATES_LINK_20_ID = "InstantiatesLink20";
        public const string PROVIDED_INTERFACE_LINK_20_ID = "ProvidedInterface20";
        public const string REQUIRED_INTERFACE_LINK_20_ID = "RequiredInterface20";
        public const string CONNECTOR_20_ID = "rc:connector20";

        // create actions of this part
        public const string CREATE_CLASS_DIAGRAM_20_ACTION_ID = DiagramAction20.CREATE_CLASS_DIAGRAM_20;
        public const string CREATE_PACKAGE_20_ACTION_ID = DiagramAction20.CREATE_PACKAGE;
        public const string CREATE_PACKAGE_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_PACKAGE_FROM_TOOLBOX;
        public const string CREATE_CLASS_20_ACTION_ID = DiagramAction20.CREATE_CLASS;
        public const string CREATE_CLASS_20_IN_PACKAGE_ACTION_ID = DiagramAction20.CREATE_CLASS_IN_PACKAGE;
        public const string CREATE_CLASS_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_CLASS_FROM_TOOLBOX;
        public const string CREATE_INTERFACE_20_ACTION_ID = DiagramAction20.CREATE_INTERFACE;
        public const string CREATE_INTERFACE_20_IN_PACKAGE_ACTION_ID = DiagramAction20.CREATE_INTERFACE_IN_PACKAGE;
        public const string CREATE_INTERFACE_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_INTERFACE_FROM_TOOLBOX;
        public const string CREATE_ASSOCIATION_CLASS_20_ACTION_ID = DiagramAction20.CREATE_ASSOCIATION_CLASS;
        public const string CREATE_ASSOCIATION_CLASS_20_IN_PACKAGE_ACTION_ID = DiagramAction20.CREATE_ASSOCIATION_CLASS_IN_PACKAGE;
        public const string CREATE_ASSOCIATION_CLASS_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_ASSOCIATION_CLASS_FROM_TOOLBOX;
        public const string CREATE_ENUMERATION_20_ACTION_ID = DiagramAction20.CREATE_ENUMERATION;
        public const string CREATE_ENUMERATION_20_IN_PACKAGE_ACTION_ID = DiagramAction20.CREATE_ENUMERATION_IN_PACKAGE;
        public const string CREATE_ENUMERATION_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_ENUMERATION_FROM_TOOLBOX;
        public const string CREATE_ENUMERATION_LITERAL_20_ACTION_ID = DiagramAction20.CREATE_ENUMERATION_LITERAL;
        public const string CREATE_DATATYPE_20_ACTION_ID = DiagramAction20.CREATE_DATA_TYPE;
        public const string CREATE_DATATYPE_20_IN_PACKAGE_ACTION_ID = DiagramAction20.CREATE_DATA_TYPE_IN_PACKAGE;
        public const string CREATE_DATATYPE_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_DATA_TYPE_FROM_TOOLBOX;
        public const string CREATE_INST_SPEC_20_ACTION_ID = DiagramAction20.CREATE_INSTANCE_SPECIFICATION;
        public const string CREATE_INST_SPEC_20_IN_PACKAGE_ACTION_ID = DiagramAction20.CREATE_INSTANCE_SPECIFICATION_IN_PACKAGE;
        public const string CREATE_INST_SPEC_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_INSTANCE_SPECIFICATION_FROM_TOOLBOX;
        public const string CREATE_SLOT_20_ACTION_ID = DiagramAction20.CREATE_SLOT;
        public const string CREATE_PORT_20_ACTION_ID = DiagramAction20.CREATE_PORT;
        public const string CREATE_PORT_20_TOOLBOX_ACTION_ID = DiagramAction20.CREATE_PORT_FROM_TOOLBOX;
        public const string CREATE_ATTRIBUTE_20_ACTION_ID = DiagramAction20.CREATE_ATTRIBUTE;
        public const string CREATE_OPERATION_20_ACTION_ID = DiagramAction20.CREATE_OPERATION;
        public const string CREATE_CONSTRUCTOR_20_ACTION_ID = DiagramAction20.CREATE_CONSTRUCTOR;
        public const string CREATE_PROPERTY_20_ACTION_ID = DiagramAction20.CREATE_PROPERTY;
        public const string CREATE_INTERACTION_20_ACTION_ID = DiagramAction20.CREATE_INTERACTION;
        public const string CREATE_ASSOCIATION_LINK_20_ACTION_ID = DiagramAction20.CREATE_ASSOCIATION_LINK;
        public const string CREATE_ASSOCIATION_END_20_ACTION_ID = DiagramAction20.CREATE_ASSOCIATION_END_LINK;
        public const string CREATE_GENERALIZATION_LINK_20_ACTION_ID = DiagramAction20.CREATE_GENERALIZATION_LINK;
        public const string CREATE_DEPENDENCY_LINK_20_ACTION_ID = DiagramAction20.CREATE_DEPENDENCY_LINK;
        public const string CREATE_PROVIDED_INTERFACE_LINK_20_ACTION_ID = DiagramAction20.CREATE_PROVIDED_INTERFACE_LINK;
        public const string CREATE_REQUIRED_INTERFACE_LINK_20_ACTION_ID = DiagramAction20.CREATE_REQUIRED_INTERFACE_LINK;

        // shared create actions
        public const string CREATE_NOTE_ACTION_ID = DiagramCreateAction.CREATE_NOTE;
        public const string CREATE_NOTE_TOOLBOX_ACTION_ID = DiagramCreateAction.CREATE_NOTE_FROM_TOOLBOX;
        public const string CREATE_NOTE_LINK_ACTION_ID = DiagramCreateAction.CREATE_NOTE_LINK;
        public const string CREATE_IMAGE_NODE_ACTION_ID = DiagramCreateAction.CREATE_IMAGE_NODE;
        public const string CREATE_IMAGE_NODE_TOOLBOX_ACTION_ID = DiagramCreateAction.CREATE_IMAGE_NODE_FROM_TOOLBOX;
        public const string CREATE_IMAGE_LINK_ACTION_ID = DiagramCreateAction.CREATE_IMAGE_LINK;
        public const string CREATE_CONSTRAINT_ACTION_ID = DiagramCreateAction.CREATE_CONSTRAINT;
        public const string CREATE_CONSTRAINT_TOOLBOX_ACTION_ID = DiagramCreateAction.CREATE_CONSTRAINT_FROM_TOOLBOX;
        public const string CREATE_CONSTRAINT_LINK_ACTION_ID = DiagramCreateAction.CREATE_CONSTRAINT_LINK;

        // standard and diagram actions
        public const string CUT_ACTION_ID = StandardAction.CUT;
        public const string COPY_ACTION_ID = StandardAction.COPY;
        public const string PASTE_ACTION_ID = StandardAction.PASTE;
        public const string DELETE_ACTION_ID = StandardAction.DELETE;
        public const string ADD_AS_SHORTCUT_ACTION_ID = StandardAction.ADD_AS_SHORTCUT;
        public const string OPEN_DIAGRAM_ACTION_ID = StandardAction.OPEN_DIAGRAM;
        public const string SHOW_ELEMENTS_ON_DIAGRAM_ACTION_ID = StandardAction.SHOW_ELEMENT_ON_DIAGRAM;
        public const string RENAME_ELEMENT_ACTION_ID = StandardAction.RENAME_ELEMENT;
        public const string RENAME_DIAGRAM_ACTION_ID = StandardAction.RENAME_DIAGRAM;
        public const string SELECT_ELEMENT_IN_MODEL_VIEW_ACTION_ID = StandardAction.SELECT_ELEMENT_IN_MODEL_VIEW;
        public const string EDIT_CUSTOM_PROPERTIES_ACTION_ID = "$edit_custom_properties";
        public const string EDIT_CONSTRAINTS_ACTION_ID = "$edit_constraints";
        public const string DELETE_FROM_VIEW_ACTION_ID = DiagramAction.DELETE_FROM_VIEW;
        public const string PASTE_AS_SHORTCUT_ACTION_ID = DiagramAction.PASTE_SHORTCUT;
        public const string NAVIGATE_TO_ELEMENT_ACTION_ID = DiagramAction.NAVIGATE_TO_ELEMENT;
        public const string UPDATE_DIAGRAM_ACTION_ID = DiagramAction.UPDATE_DIAGRAM;
        public const string SELECT_ALL_ACTION_ID = DiagramAction.SELECT_ALL;
        public const string HIDE_ACTION_ID = DiagramAction.HIDE;
        public const string SHOW_HIDE_ACTION_ID = DiagramAction.SHOW_HIDE;
        public const string PARTIAL_LAYOUT_ACTION_ID = DiagramAction.DO_PARTIAL_LAYOUT;
        public const string ROUTE_SEL_LINKS_ACTION_ID = DiagramAction.DO_ROUTE_SEL_LINKS;
        public const string EXPAND_ALL_ACTION_ID = DiagramAction.EXPAND_ALL_ELEMENTS;
        public const string COLLAPSE_ALL_ACTION_ID = DiagramAction.COLLAPSE_ALL_ELEMENTS;
        public const string BRIEF_VIEW_ACTION_ID = DiagramAction.BRIEF_VIEW;
        public const string BRIEF_VIEW_ALL_ACTION_ID = DiagramAction.BRIEF_VIEW_ALL_ELEMENTS_ON;
        public const string HYPERLINKS_ACTION_ID = DiagramAction.HYPERLINKS;
        public const string DYNAMIC_HYPERLINKS_ACTION_ID = DiagramAction.HYPERLINKS_DYNAMIC;
        public const string HYPERLINK_TO_NEW_DIAGRAM_ACTION_ID = DiagramAction.HYPERLINKS_TO_NEW_DIAGRAM;

        // resource keys of the action texts
        public const string TEXT_CREATE_CONSTRUCTOR = "menu_text_create_constructor20";
        public const string DESCRIPTION_CREATE_CONSTRUCTOR = "action_description_create_constructor20";
        public const string TEXT_ADD_ATTRIBUTE = "menu_text_add_attribute20";
        public const string TEXT_ADD_OPERATION = "menu_text_add_operation20";
        public const string TEXT_ADD_CONSTRUCTOR = "menu_text_add_constructor20";
        public const string TEXT_ADD_CLASS = "menu_text_add_class20";
        public const string TEXT_ADD_INTERFACE = "menu_text_add_interface20";
    }
}
