/*
 * Describes text on a shape for in-place editing through its bounds, text, tooltip, font and
 * shape.
 */
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IShapeInplace     
    {
        string Type { get; set; }
        Rectangle Bounds { get; }
        string Text { get; }
        string ToolTip { get; }
        Font Font { get; }
        IShape Shape { get; set; }

        /// <summary>
        /// The edited text reaches the implementation only through this call; Text itself has no
        /// setter.
        /// </summary>
        void OnEditFinished(string newText);
    }
}
