/*
 * Drag tool for statement nodes that moves the first dragged element by the given offset. Copying
 * and cut-and-paste are turned off.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using System.Drawing;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class StatementDragTool : Elrevia.Together.Diagram.Basics.Diagram.Tools.NodeDragTool
    {
        protected override void moveElements(params object[] data)
        {
            // Only Elements[0] moves, and data[0] must be a Point holding the drag offset. For
            // example, a shape at (40, 100) with delta (5, -10) ends at (45, 90).
            IDiagramNode node = base.Elements[0] as IDiagramNode;
            Point location = node.NodeShape.Location;
            Point delta = (Point)data[0];

            Point newLocation = new Point(location.X + delta.X, location.Y + delta.Y);
            node.NodeShape.Location = newLocation;
        }

        protected override bool canCreateNode(IShape shape)
        {
            // cannot be copied
            return false;
        }

        protected override void cutAndPasteElements(params object[] data)
        {
            //do nothing: cut and paste not enabled for statements
        }

        public StatementDragTool() : base() { }
    }
}
