using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    /// <summary>Registration classes of the state chart elements, as DiagramModule registers their viewmaps.</summary>
    internal static class ModelStateChartConstants
    {
        public const string STATE_ETYPE = "State";
        public const string START_ETYPE = "Start State";
        public const string END_ETYPE = "End State";
        public const string HISTORY_ETYPE = "History";
        public const string SYNCH_BAR_ETYPE = "Synchronization Bar";
        public const string TRANSITION_ETYPE = "Transition";
        public const string INTERNAL_TRANSITION_ETYPE = "Internal Transition";
        public const string DEFERRED_EVENT_ETYPE = "Deferred Event";
        public const string NOTE_ELEMENT_ETYPE = "Note";
        public const string IMAGE_NODE_ETYPE = "Image Node";
    }

    internal static class StateChartDiagramConstants
    {
        public const string STATECHART_DIAGRAM_ID = "State Diagram";
    }

    internal static class UML15ElementTypes
    {
        public const string NAMESPACE = "rc:Namespace";
        public const string PROJECT = "Project";
    }

    internal static class UML14TransientTypes
    {
        public const string NAMESPACE = "rc:design:Namespace";
    }

    internal static class UML15DiagramTypes
    {
        public const string ID = "uml15";
    }

    /// <summary>Action and group ids the state chart provider names; they point at the shared ids.</summary>
    internal static class ActionId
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
        public const string SELECT_IN_MODEL_VIEW = StandardAction.SELECT_ELEMENT_IN_MODEL_VIEW;
        public const string CREATE = StandardActionGroup.CREATE;
        public const string EDIT_CUSTOM_PROPERTIES = "$edit_custom_properties";
        public const string DELETE_FROM_VIEW = DiagramAction.DELETE_FROM_VIEW;
        public const string PASTE_SHORTCUT = DiagramAction.PASTE_SHORTCUT;
        public const string NAVIGATE_TO_ELEMENT = DiagramAction.NAVIGATE_TO_ELEMENT;
        public const string UPDATE_DIAGRAM = DiagramAction.UPDATE_DIAGRAM;
        public const string SELECT_ALL_ELEMENTS = DiagramAction.SELECT_ALL;
        public const string HIDE = DiagramAction.HIDE;
        public const string SHOW_HIDE = DiagramAction.SHOW_HIDE;
        public const string DO_PARTIAL_LAYOUT = DiagramAction.DO_PARTIAL_LAYOUT;
        public const string INNER_LAYOUT_INNER_SUBSTRUCTURE = DiagramAction.LAYOUT_INNER_SUBSTRUCTURE;
        public const string ARRANGE_LINKS = DiagramAction.ARRANGE_LINKS;
        public const string EXPAND_BODY = DiagramAction.EXPAND_ELEMENT;
        public const string COLLAPSE_BODY = DiagramAction.COLLAPSE_ELEMENT;
        public const string BRIEF_VIEW = DiagramAction.BRIEF_VIEW;
        public const string EXPAND_ALL_BODIES = DiagramAction.EXPAND_ALL_ELEMENTS;
        public const string COLLAPSE_ALL_BODIES = DiagramAction.COLLAPSE_ALL_ELEMENTS;
        public const string BRIEF_VIEW_ALL_BODIES_ON = DiagramAction.BRIEF_VIEW_ALL_ELEMENTS_ON;
        public const string DIAGRAM_ELEMENTS = DiagramActionGroup.DIAGRAM_ELEMENTS;
        public const string DIAGRAM_BASIC_CREATE_NEW = DiagramActionGroup.CREATE;
        public const string DIAGRAM_BASIC_CREATE_OTHER_DIAGRAM = DiagramActionGroup.OTHER_DIAGRAM;
        public const string CREATE_NOTE = DiagramCreateAction.CREATE_NOTE;
        public const string CREATE_NOTE_TOOLBOX = DiagramCreateAction.CREATE_NOTE_FROM_TOOLBOX;
        public const string CREATE_NOTE_LINK = DiagramCreateAction.CREATE_NOTE_LINK;
        public const string CREATE_IMAGE_NODE = DiagramCreateAction.CREATE_IMAGE_NODE;
        public const string CREATE_IMAGE_NODE_TOOLBOX = DiagramCreateAction.CREATE_IMAGE_NODE_FROM_TOOLBOX;
        public const string CREATE_IMAGE_LINK = DiagramCreateAction.CREATE_IMAGE_LINK;
        public const string CREATE_OBJECT = DiagramCreateAction.CREATE_OBJECT;
        public const string CREATE_OBJECT_TOOLBOX = DiagramCreateAction.CREATE_OBJECT_FROM_TOOLBOX;
        public const string CREATE_TRANSITION_LINK = DiagramCreateAction.CREATE_TRANSITION_LINK;
    }

    /// <summary>Resource keys of the state chart texts.</summary>
    internal static class ActionTextId
    {
        public const string GROUP_DIAGRAM_STATE_ELEMENTS = "menu_text_diagram.state.elements";
        public const string GROUP_CREATE_TRANSITION_LINK = StateChartDiagramToolboxText.CREATE_TRANSITION_LINK;
        public const string LABEL_CREATE_STATE = StateChartDiagramMenuItemText.CREATE_STATE;
        public const string LABEL_CREATE_START = StateChartDiagramMenuItemText.CREATE_START;
        public const string LABEL_CREATE_END = StateChartDiagramMenuItemText.CREATE_END;
        public const string LABEL_CREATE_HISTORY = StateChartDiagramMenuItemText.CREATE_HISTORY;
        public const string LABEL_CREATE_HFORK = StateChartDiagramMenuItemText.CREATE_HFORK;
        public const string LABEL_CREATE_VFORK = StateChartDiagramMenuItemText.CREATE_VFORK;
        public const string LABEL_CREATE_INTERNAL_TRANSITION = StateChartDiagramMenuItemText.CREATE_INTERNAL_TRANSITION;
        public const string LABEL_CREATE_DEFERRED_EVENT = StateChartDiagramMenuItemText.CREATE_DEFERRED_EVENT;
        public const string LABEL_CREATE_STATECHART_DIAGRAM = StateChartDiagramDialogLabels.CREATE_STATECHART_DIAGRAM;
        public const string LABEL_CREATE_STATE_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_STATE;
        public const string LABEL_CREATE_START_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_START;
        public const string LABEL_CREATE_END_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_END;
        public const string LABEL_CREATE_HISTORY_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_HISTORY;
        public const string LABEL_CREATE_HFORK_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_HFORK;
        public const string LABEL_CREATE_VFORK_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_VFORK;
        public const string LABEL_CREATE_TRANSITION_LINK_COMMAND_TEXT = StateChartDiagramToolboxText.CREATE_TRANSITION_LINK;
        public const string ACTION_DESCRIPTION_CREATE_STATE = ActionDescriptions.CREATE_STATE;
        public const string ACTION_DESCRIPTION_CREATE_START = ActionDescriptions.CREATE_START;
        public const string ACTION_DESCRIPTION_CREATE_END = ActionDescriptions.CREATE_END;
        public const string ACTION_DESCRIPTION_CREATE_HISTORY = ActionDescriptions.CREATE_HISTORY;
        public const string ACTION_DESCRIPTION_CREATE_HFORK = ActionDescriptions.CREATE_HFORK;
        public const string ACTION_DESCRIPTION_CREATE_VFORK = ActionDescriptions.CREATE_VFORK;
        public const string ACTION_DESCRIPTION_CREATE_INTERNAL_TRANSITION = ActionDescriptions.CREATE_INTERNAL_TRANSITION;
        public const string ACTION_DESCRIPTION_CREATE_DEFERRED_EVENT = ActionDescriptions.CREATE_DEFERRED_EVENT;
        public const string ACTION_DESCRIPTION_CREATE_TRANSITION_LINK = ActionDescriptions.CREATE_TRANSITION_LINK;
        public const string ACTION_DESCRIPTION_CREATE_STATECHART_DIAGRAM = ActionDescriptions.CREATE_STATECHART_DIAGRAM;
    }

    /// <summary>Image resource names of the state chart buttons.</summary>
    internal static class ToolBarConstants
    {
        public const string STATECHART_STATE_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_STATE;
        public const string STATECHART_START_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_START;
        public const string STATECHART_END_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_END;
        public const string STATECHART_HISTORY_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_HISTORY;
        public const string STATECHART_HFORK_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_HFORK;
        public const string STATECHART_VFORK_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_VFORK;
        public const string STATECHART_INTERNAL_TRANSITIONS_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_INTERNAL_TRANSITION;
        public const string STATECHART_DEFERRED_EVENTS_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_DEFERRED_EVENT;
        public const string STATECHART_TRANSITION_BUTTON_BMP = StateChartDiagramSmallImages.CREATE_TRANSITION_LINK;
        public const string STATECHART_DIAGRAM_BUTTON_16_BMP = StateChartDiagramSmallImages.CREATE_STATECHART_DIAGRAM;
        public const string STATECHART_DIAGRAM_BUTTON_32_BMP = StateChartDiagramLargeImages.CREATE_STATECHART_DIAGRAM;
        public const int STATECHART_STATE_BUTTON_IMAGE_INDEX = StateChartDiagramToolbarPriorities.CREATE_OBJECT;
    }

    /// <summary>Positions of the state chart commands in their menus and toolbars.</summary>
    internal static class ActionPriorities
    {
        public const int DIAGRAM_STATECHART_ACTION_CREATE_STATE = 10;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_START = 15;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_END = 20;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_HISTORY = 25;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_HFORK = 35;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_VFORK = 40;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_INTERNAL_TRANSITION = 45;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_DEFERRED_EVENT = 50;
        public const int DIAGRAM_STATECHART_ACTION_CREATE_STATECHART_DIAGRAM = 40;
        public const int DIAGRAM_STATECHART_TOOLBOX_STATE = StateChartDiagramToolbarPriorities.CREATE_STATE;
        public const int DIAGRAM_STATECHART_TOOLBOX_START = StateChartDiagramToolbarPriorities.CREATE_START;
        public const int DIAGRAM_STATECHART_TOOLBOX_END = StateChartDiagramToolbarPriorities.CREATE_END;
        public const int DIAGRAM_STATECHART_TOOLBOX_HISTORY = StateChartDiagramToolbarPriorities.CREATE_HISTORY;
        public const int DIAGRAM_STATECHART_TOOLBOX_HFORK = StateChartDiagramToolbarPriorities.CREATE_HFORK;
        public const int DIAGRAM_STATECHART_TOOLBOX_VFORK = StateChartDiagramToolbarPriorities.CREATE_VFORK;
        public const int DIAGRAM_STATECHART_TOOLBOX_TRANSITION_LINK = StateChartDiagramToolbarPriorities.CREATE_TRANSITION_LINK;
        public const int DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_STATE = 310;
        public const int DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_START = 315;
        public const int DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_END = 320;
        public const int DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_HFORK = 335;
        public const int DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_VFORK = 340;
    }

    /// <summary>Positions of the state chart action groups.</summary>
    internal static class AUX_ID
    {
        public const int ActionElementsGroup = 30;
        public const int ActionLinksGroup = 2110;
    }
}
