using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
    /// <summary>Registration classes the component diagram provider names, as DiagramModule registers their viewmaps.</summary>
    internal static class DiagramConstants
    {
        public const string COMPONENT_DIAGRAM = "Component Diagram";
        public const string COMPONENT = "Component";
        public const string SUBSYSTEM = "Subsystem";
        public const string NOTE_DIAGRAM_ELEMENT = "Note";
        public const string IMAGE_NODE_DIAGRAM_ELEMENT = "Image Node";
        public const string NS_NAMESPACE = "rc:design:Namespace";
        public const string PROJECT = "Project";
    }

    internal static class ModelUtil
    {
        public const string NAMESPACE_SYMBOL = "rc:Namespace";
    }

    /// <summary>Action ids the component diagram provider names; they point at the shared ids.</summary>
    internal static class DiagramActionConstants
    {
        public const string CUT = StandardAction.CUT;
        public const string COPY = StandardAction.COPY;
        public const string PASTE = StandardAction.PASTE;
        public const string DELETE = StandardAction.DELETE;
        public const string ADD_NEW_ITEM = StandardAction.ADDNEWITEM;
        public const string ADD_AS_SHORTCUT = StandardAction.ADD_AS_SHORTCUT;
        public const string OPEN_DIAGRAM = StandardAction.OPEN_DIAGRAM;
        public const string SHOW_ELEMENTS_ON_DIAGRAM = StandardAction.SHOW_ELEMENT_ON_DIAGRAM;
        public const string RENAME_ELEMENT = StandardAction.RENAME_ELEMENT;
        public const string RENAME_DIAGRAM = StandardAction.RENAME_DIAGRAM;
        public const string SELECT_ELEMENT_IN_MODEL_VIEW = StandardAction.SELECT_ELEMENT_IN_MODEL_VIEW;
        public const string EDIT_CUSTOM_PROPERTIES = "$edit_custom_properties";
        public const string DELETE_FROM_VIEW = DiagramAction.DELETE_FROM_VIEW;
        public const string PASTE_SHORTCUT = DiagramAction.PASTE_SHORTCUT;
        public const string NAVIGATE_TO_ELEMENT = DiagramAction.NAVIGATE_TO_ELEMENT;
        public const string UPDATE_DIAGRAM = DiagramAction.UPDATE_DIAGRAM;
        public const string SELECT_ALL = DiagramAction.SELECT_ALL;
        public const string HIDE = DiagramAction.HIDE;
        public const string SHOW_HIDE = DiagramAction.SHOW_HIDE;
        public const string DO_PARTIAL_LAYOUT = DiagramAction.DO_PARTIAL_LAYOUT;
        public const string LAYOUT_INNER_SUBSTRUCTURE = DiagramAction.LAYOUT_INNER_SUBSTRUCTURE;
        public const string ARRANGE_LINKS = DiagramAction.ARRANGE_LINKS;
        public const string CREATE_NOTE = DiagramCreateAction.CREATE_NOTE;
        public const string CREATE_NOTE_TOOLBOX = DiagramCreateAction.CREATE_NOTE_FROM_TOOLBOX;
        public const string CREATE_NOTE_LINK = DiagramCreateAction.CREATE_NOTE_LINK;
        public const string CREATE_IMAGE_NODE = DiagramCreateAction.CREATE_IMAGE_NODE;
        public const string CREATE_IMAGE_NODE_TOOLBOX = DiagramCreateAction.CREATE_IMAGE_NODE_FROM_TOOLBOX;
        public const string CREATE_IMAGE_LINK = DiagramCreateAction.CREATE_IMAGE_LINK;
        public const string CREATE_COMPONENT = DiagramCreateAction.CREATE_COMPONENT;
        public const string CREATE_COMPONENT_IN_PACKAGE = DiagramCreateAction.CREATE_COMPONENT_IN_PACKAGE;
        public const string CREATE_COMPONENT_TOOLBOX = DiagramCreateAction.CREATE_COMPONENT_FROM_TOOLBOX;
        public const string CREATE_SUBSYSTEM = DiagramCreateAction.CREATE_SUBSYSTEM;
        public const string CREATE_SUBSYSTEM_IN_PACKAGE = DiagramCreateAction.CREATE_SUBSYSTEM_IN_PACKAGE;
        public const string CREATE_SUBSYSTEM_TOOLBOX = DiagramCreateAction.CREATE_SUBSYSTEM_FROM_TOOLBOX;
        public const string CREATE_COMPONENT_DIAGRAM = DiagramCreateAction.CREATE_COMPONENT_DIAGRAM;
        public const string CREATE_DEPENDENCY_LINK = DiagramCreateAction.CREATE_DEPENDENCY_LINK;
        public const string CREATE_SUPPORT_LINK = DiagramCreateAction.CREATE_SUPPORTS_LINK;
    }

    internal static class DiagramActionGroups
    {
        public const string CREATE = StandardActionGroup.CREATE;
        public const string CREATE_NEW = DiagramActionGroup.CREATE;
        public const string CREATE_OTHER_DIAGRAM = DiagramActionGroup.OTHER_DIAGRAM;
        public const string CREATE_SUPPORTS_LINK = DiagramCreateAction.CREATE_SUPPORTS_LINK;
    }

    internal static class DiagramGroups
    {
        public const string COMPONENT_DIAGRAM_ELEMENT_GROUP = "$diagram.component.elements";
    }

    /// <summary>Resource keys of the component diagram texts and images.</summary>
    internal static class ResourceConstants
    {
        public const string ELEMENTS_TEXT = "menu_text_diagram.component.elements";
        public const string CREATE_COMPONENT = ComponentDiagramMenuItemText.CREATE_COMPONENT;
        public const string CREATE_SUBSYSTEM = ComponentDiagramMenuItemText.CREATE_SUBSYSTEM;
        public const string CREATE_INTERFACE = ComponentDiagramMenuItemText.CREATE_COMPONENT_INTERFACE;
        public const string CREATE_SUPPORTS_LINK = "text_create_supports_links";
        public const string CREATE_SUPPORTS_LINK_TEXT = ComponentDiagramToolboxText.CREATE_SUPPORTS_LINK;
        public const string TOOLBAR_TEXT_CREATE_COMPONENT = ComponentDiagramToolboxText.CREATE_COMPONENT;
        public const string TOOLBAR_TEXT_CREATE_SUBSYSTEM = ComponentDiagramToolboxText.CREATE_SUBSYSTEM;
        public const string TOOLBAR_TEXT_CREATE_INTERFACE = ComponentDiagramToolboxText.CREATE_COMPONENT_INTERFACE;
        public const string CREATE_COMPONENT_DESCRIPTION = ActionDescriptions.CREATE_COMPONENT;
        public const string CREATE_SUBSYSTEM_DESCRIPTION = ActionDescriptions.CREATE_SUBSYSTEM;
        public const string CREATE_INTERFACE_DESCRIPTION = ActionDescriptions.CREATE_COMPONENT_INTERFACE;
        public const string CREATE_SUPPORTS_LINK_DESCRIPTION = ActionDescriptions.CREATE_SUPPORTS_LINK;
        public const string CREATE_CDD_DESCRIPTION = ActionDescriptions.CREATE_COMPONENT_DIAGRAM;
        public const string CREATE_CDD_MENU_TEXT = ComponentDiagramDialogLabels.CREATE_COMPONENT_DIAGRAM;
        public const string COMPONENT_TOOLBAR = ComponentDiagramSmallImages.CREATE_COMPONENT;
        public const string SUBSYSTEM_TOOLBAR = ComponentDiagramSmallImages.CREATE_SUBSYSTEM;
        public const string INTERFACE_TOOLBAR = ComponentDiagramSmallImages.CREATE_COMPONENT_INTERFACE;
        public const string SUPPORTS_LINK_TOOLBAR = ComponentDiagramSmallImages.CREATE_SUPPORTS_LINK;
        public const string COMPONENT_DIAGRAM_SMALLICON = ComponentDiagramSmallImages.CREATE_COMPONENT_DIAGRAM;
        public const string COMPONENT_DIAGRAM_LARGEICON = ComponentDiagramLargeImages.CREATE_COMPONENT_DIAGRAM;
    }
}
