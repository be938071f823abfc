namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// Constants for model property keys
    /// </summary>
    public sealed class LBModelProperties
    {
        /// <summary>
        /// Display name for the model element
        /// </summary>
        ///<remarks>Used for Subnode, Node, Diagram, Link</remarks>
        public const string DisplayName = "DISPLAYNAME";
        /// <summary>
        /// Name of the model element (the one that's edited in 
        /// the inplace editors)
        /// </summary>
        ///<remarks>Used for Subnode, Node, Diagram</remarks>
        public const string Name = "NAME";
        /// <summary>
        /// Kind of the model element
        /// </summary>
        ///<remarks>Used for Subnode, Node, Link, Diagram</remarks>
        public const string Kind = "KIND";
        /// <summary>
        /// Meta type of the model element
        /// </summary>
        ///<remarks>Used for Subnode</remarks>
        public const string Meta = "META";
        /// <summary>
        /// Direction of the link
        /// </summary>
        ///<remarks>Used for Link</remarks>
        public const string LinkDir = "LINKDIR";
        /// <summary>
        /// Model element coordinates
        /// </summary>
        ///<remarks>Used for Subnode, Node, Link, Diagram</remarks>
        public const string Coordinates = "COORDS";

        /// <summary>
        /// CDS LABEL for the visual element
        /// </summary>
        ///<remarks>Used for Diagram, Node, Subnode, Link</remarks>
        public const string CDSLabel = "CDSLABEL";

        /// <summary>
        /// A private constructor stops instances from being made; the class holds constants only.
        /// </summary>
        private LBModelProperties()
        {
        }
    }

    /// <summary>
    /// Kinds of visualization elements
    /// </summary>
    public sealed class LBElementKind
    {
        /// <summary>
        /// These values are compared against the model's KIND property and against shape Kind
        /// strings, including the "Node", "Subnode" and "Link" literals in the updater and the
        /// drawing.
        /// </summary>
        public const string Node = "Node";
        public const string Subnode = "Subnode";
        public const string Link = "Link";
    }

    /// <summary>
    /// Meta info types of visualization elements
    /// </summary>
    public sealed class LBElementMeta
    {
        public const string Subnode = "Subnode";
        /// <summary>
        /// Used by default for elements, that can be edited
        /// </summary>
        public const string Caption = "Caption";
    }

    /// <summary>
    /// Directions of links
    /// </summary>
    public sealed class LBLinkDirection
    {
        /// <summary>
        /// Any other non-null direction value draws a single arrow at the destination end.
        /// </summary>
        public const string Bidirectional = "Bidirectional";
        /// <summary>
        /// Used by default
        /// </summary>
        public const string SourceToDest = "SourceToDest";
    }
    #region DiagScene Menu-related constants

    /// <summary>
    /// Constants describing possible fields for a menu item descriptor
    /// </summary>
    public sealed class LBMenuConstants
    {
        /// <summary>
        /// Text of a menu item to display
        /// </summary>
        public const string Caption = "caption";
        /// <summary>
        /// text of a shortcut for a menu item; please make sure it's an actual
        /// one (that works) for the actual platform;
        /// syntax example "Ctrl+Shift+W". It can't be overloaded with other
        /// commands. Almost no letters can be used;
        /// </summary>
        public const string Shortcut = "shortcut";
        /// <summary>
        /// menu action Id; a positive integer; should be unique for all
        /// services implemented
        /// </summary>
        public const string ActionId = "actionId";
        /// <summary>
        /// enabled/disabled flag; "true" - disabled, anything else - enabled
        /// </summary>
        public const string Disabled = "disabled";

    }

    /// <summary>
    /// Constants describing possible menu contextId strings
    /// </summary>
    public sealed class LBMenuContextId
    {
        /// <summary>
        /// contextId for right mouse click
        /// </summary>
        public const string RightClick = "rightclick";
        /// <summary>
        /// contextId for create link context
        /// </summary>
        public const string CreateLink = "createlink";
    }

    /// <summary>
    /// Constants describing menu contexDescriptor strings
    /// </summary>
    public sealed class LBMenuContextDescr
    {
        /// <summary>
        /// None applies
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// Footer of a node. This is the empty area on node in Design GUI,
        /// below node name. This is a different context in UI than node,
        /// as it is really the area outside of the node itself.
        /// It can be added menu items for that separately from node.
        /// </summary>
        public const int NodeFooterArea = 1;
    }

    /// <summary>
    /// Constants describing menu actions corresponding to possible
    /// user menu selections
    /// </summary>
    public sealed class LBAction
    {
        /// <summary>
        /// Create Link context
        /// </summary>
        public const int CreateLink = 1;

        /// <summary>
        /// Reroute Link
        /// </summary>
        public const int RerouteLink = 2;

        /// <summary>
        /// Start Link
        /// </summary>
        public const int StartLink = 3;
    }

    #endregion

    #region DiagScene Reactions - related constants

    /// <summary>
    /// Constants describing possible menu selection actions returned
    /// by an appropriate service
    /// </summary>
    public sealed class LBReaction
    {
        /// <summary>
        /// These values describe how a service answers a menu selection.
        /// </summary>
        public const int None = 0;
        public const int CreateLink = 1;
        public const int ShowMenu = 2;
    }

    #endregion DiagScene Reactions - related constants

    /// <summary>
    /// State of the element on the diagram
    /// </summary>
    public sealed class LBElementState
    {
        /// <summary>
        /// Normal state of the element
        /// </summary>
        public const int Normal = 0;
        /// <summary>
        /// selection state of the element
        /// </summary>
        public const int Selected = 1;
        /// <summary>
        /// hovered state of the element
        /// </summary>
        public const int Hovered = 2;
    }
}
