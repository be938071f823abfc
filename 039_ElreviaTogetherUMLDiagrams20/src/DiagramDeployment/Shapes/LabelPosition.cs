using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Shapes
{
    /// <summary>Label slots of a link under the names the deployment link viewmaps use.</summary>
    internal static class LabelPosition
    {
        public const int TOP = LinkLabelPosition.CT_POSITION;
        public const int MIDDLE = LinkLabelPosition.CB_POSITION;
        public const int BOTTOM_LEFT = LinkLabelPosition.SB_POSITION;
        public const int BOTTOM_RIGHT = LinkLabelPosition.EB_POSITION;
    }
}
