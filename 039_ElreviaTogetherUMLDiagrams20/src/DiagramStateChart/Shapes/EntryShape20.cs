/*
 * Defines the fixed-size circular shapes for state machine entry and exit points. Both are locked
 * at 15×15 pixels. The exit shape reuses the entry shape's setup and only swaps in a figure that
 * paints the same ellipse border, then two diagonals across it.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.OpenAPI3.Model.Elements;

using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes
{
    public class EntryShape20 : TopShape
    {
        public EntryShape20(Reference reference, IDiagramElement parent):base(reference,parent)
        {
            // Minimum, maximum and current size are all 15×15 and resizing is off, so neither
            // layout nor the user can change the circle's size.
            MaximumSize = new Size(15, 15);
            MinimumSize = new Size(15, 15);
            Size = new Size(15, 15);
            Resizable = false;
        }

        protected override AbstractFigure createFigure()
        {
            return new EllipseFigure();
        }
    }

    /// <summary>
    /// An exit point: the entry point's circle crossed by two diagonals.
    /// </summary>
    public class ExitShape20 : EntryShape20
    {
        public ExitShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
        }

        protected override AbstractFigure createFigure()
        {
            return new ExitFigure();
        }

        private class ExitFigure : EllipseFigure
        {
            public override void paintBorder(IDrawingGraphics g, Pen pen)
            {
                // The ellipse border is painted first, and the diagonals are drawn over it with
                // the same pen.
                base.paintBorder(g, pen);
                Rectangle bounds = Bounds;
                // Insets are truncated to whole pixels: for the 15×15 box, 15 × 0.146 = 2.19 gives
                // 2, so each diagonal starts and ends two pixels in from its corners.
                int insetX = (int)(bounds.Width * 0.146);
                int insetY = (int)(bounds.Height * 0.146);
                g.DrawLine(pen, bounds.Left + insetX, bounds.Top + insetY, bounds.Right - insetX, bounds.Bottom - insetY);
                g.DrawLine(pen, bounds.Left + insetX, bounds.Bottom - insetY, bounds.Right - insetX, bounds.Top + insetY);
            }
        }
    }
}
