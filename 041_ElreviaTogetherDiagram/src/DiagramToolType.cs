namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Tool types for Diagram
    /// </summary>
    public struct DiagramToolType
    {
        /// <summary>Shape handling tool.</summary>
        public const string HANDLE_EVENT = "Handle_Event";

        /// <summary>Shape resize tool.</summary>
        public const string RESIZE_ELEMENT = "Resize_Element";

        /// <summary>Node move tool.</summary>
        public const string MOVE_NODE = "Move_Node";

        /// <summary>Link move tool.</summary>
        public const string MOVE_LINK = "Move_Link";

        /// <summary>Node create tool.</summary>
        public const string CREATE_NODE = "Create_Node";

        /// <summary>Link create tool.</summary>
        public const string CREATE_LINK = "Create_Link";

        /// <summary>Link route source tool.</summary>
        public const string ROUTE_LINK_SOURCE = "Route_Link_Source";

        /// <summary>Link route destination tool.</summary>
        public const string ROUTE_LINK_DEST = "Route_Link_Dest";

        /// <summary>Area selection tool.</summary>
        public const string SELECT_AREA = "Select_Area";

        /// <summary>Drag and drop tool.</summary>
        public const string DRAG_AND_DROP = "Drag_And_Drop";

        /// <summary>Double click tool.</summary>
        public const string DOUBLE_CLICK = "Double_Click";

        /// <summary>Click tool.</summary>
        public const string CLICK = "Click";

        /// <summary>Inplace editor tool.</summary>
        public const string INVOKE_INPLACE = "Invoke_Inplace";
    }
}
