using Elrevia.Together.Diagram.Basics.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Actions
{
    /// <summary>Link and layout action ids of the diagram framework, as the class provider names them.</summary>
    internal static class GEF
    {
        public const string LINK_ROUTE_ACTION = DiagramAction.DO_ROUTE_LINK;
        public const string DELETE_LINK_POINT_ACTION = DiagramAction.DELETE_LINK_POINT;
        public const string EXPAND_ACTION = DiagramAction.EXPAND_ELEMENT;
        public const string COLLAPSE_ACTION = DiagramAction.COLLAPSE_ELEMENT;
        public const string ARRANGE_LINKS = DiagramAction.ARRANGE_LINKS;
    }
}
