/*
 * A bold, white, shadowless text shape drawn with PentagonFigure. Its width is widened to leave
 * room for the figure's cut corner.
 */
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using System.Drawing;
using System.Collections;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class PentagonShape : TextShape
    {
        public PentagonShape() : base()
        {
            GeomFigure = new PentagonFigure();
            Style = new PentStyle();
            UsePreferredHeightAsMinimum = true;
        }

        protected override Size getOptimizedPreferredSize(Size size)
        {
            Size basedSize = base.getOptimizedPreferredSize(size);

            // Adds the same Height/2 - 2 that the figure cuts off, so the text clears the
            // diagonal. For example, an 80 by 30 base size becomes 93 by 30.
            int dx = basedSize.Height / 2 - 2;
            return new Size(basedSize.Width + dx, basedSize.Height);
        }

        public override Size getMaximumSize(Size size)
        {
            // The maximum equals the preferred size, so the shape cannot grow past its content;
            // UsePreferredHeightAsMinimum sets the lower bound for height.
            return getOptimizedPreferredSize(size);
        }

        protected override void paintText(IDrawingGraphics g)
        {
            base.paintText(g);
        }

        private class PentStyle :  DynamicShapeStyle
	    { 	

            /// <summary>
            /// The static table is built once and returned to every PentStyle instance, so all
            /// pentagon shapes share these initial values.
            /// </summary>
            static PentStyle()
            {
                table = new Hashtable(5, 1.0F);
                table[ShapeStyleProperties.BackColor] = System.Drawing.Color.White;
				table[ShapeStyleProperties.FontStyleBold] = true;
                table[ShapeStyleProperties.DrawShadow] = false;
            }

            protected override Hashtable  getInitialState()
            {
                return table;
            }

                private static Hashtable table;
        }
    }
}
