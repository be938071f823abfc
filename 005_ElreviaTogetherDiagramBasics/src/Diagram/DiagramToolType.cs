/*
 * Names the diagram tool types as string constants whose values are the constant names in
 * capitalized words, such as Move_Node. IDiagramFacilities.getTool takes its tool type as a
 * String, which these values fit.
 */
using System;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    public struct DiagramToolType {
       public const String HANDLE_EVENT = "Handle_Event";
       public const String RESIZE_ELEMENT="Resize_Element";
       public const String MOVE_NODE="Move_Node";
       public const String MOVE_LINK="Move_Link";
       public const String CREATE_NODE="Create_Node";
       public const String CREATE_LINK="Create_Link";
       public const String ROUTE_LINK_SOURCE = "Route_Link_Source";
       public const String ROUTE_LINK_DEST = "Route_Link_Dest";
       public const String SELECT_AREA = "Select_Area";
       public const String DRAG_AND_DROP = "Drag_And_Drop";
       public const String DOUBLE_CLICK = "Double_Click";
       public const String INVOKE_INPLACE = "Invoke_Inplace";
    }
}
