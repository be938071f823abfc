using Elrevia.Together.Diagram.Basics.Actions;

namespace Elrevia.Together.Diagram.Basics
{
    /// <summary>
    /// Menu paths and action ids of the diagram framework under the names the UML 2.0 diagram
    /// providers use; they point at DiagramActionGroup and DiagramAction, and the note and image
    /// ids at the values the UML 1.x diagrams register those actions under.
    /// </summary>
    public static class IDConstants
    {
        public const string UI_PATH_DIAGRAM_BASIC_CREATE_NEW = DiagramActionGroup.CREATE;
        public const string UI_PATH_DIAGRAM_CREATE = "$create"; // the diagram toolbox's group, as the other diagrams file their tools
        public const string UI_PATH_DIAGRAM_BASIC_CREATE_OTHER_DIAGRAM = DiagramActionGroup.OTHER_DIAGRAM;

        public const string ACTIONID_CREATE_NOTE = "$create_note";
        public const string ACTIONID_CREATE_NOTE_FROM_TOOBOX = "$create_note_toolbox";
        public const string ACTIONID_CREATE_NOTE_LINK = "$create_note_link";
        public const string ACTIONID_CREATE_IMAGE = "$create_image_node";
        public const string ACTIONID_CREATE_IMAGE_FROM_TOOBOX = "$create_image_node_toolbox";
        public const string ACTIONID_CREATE_IMAGE_LINK = "$create_image_link";

        public const string ACTIONID_ARRANGE_LINKS = DiagramAction.ARRANGE_LINKS;
        public const string ACTIONID_CREATENEWDIAGRAMANDADDHYPERLINK = DiagramAction.HYPERLINKS_TO_NEW_DIAGRAM;
        public const string ACTIONID_HYPERLINKS = DiagramAction.HYPERLINKS;
        public const string ACTIONID_HYPERLINKS_DYNAMIC = DiagramAction.HYPERLINKS_DYNAMIC;
        public const string ACTIONID_LAYOUT_INNER_SUBSTRUCTURE = DiagramAction.LAYOUT_INNER_SUBSTRUCTURE;
        public const string ACTIONID_PARTIAL_LAYOUT = DiagramAction.DO_PARTIAL_LAYOUT;
        public const string ACTIONID_PASTE_SHORTCUT = DiagramAction.PASTE_SHORTCUT;
        public const string ACTIONID_RENAME_DIAGRAM = "$rename_diagram";
        public const string ACTIONID_SHOW_HIDE = DiagramAction.SHOW_HIDE;
        public const string ACTIONID_DELETE_LINK_POINT = DiagramAction.DELETE_LINK_POINT;
        public const string ACTIONID_OPTIMIZE_SELECTED_SIZE = DiagramAction.OPTIMIZE_SELECTED_SIZE;
        public const string ACTIONID_ROUTE_SEL_LINKS = DiagramAction.DO_ROUTE_SEL_LINKS;
        public const string ACTIONID_ROUTE_Sel_LINK = DiagramAction.DO_ROUTE_LINK;
    }
}
